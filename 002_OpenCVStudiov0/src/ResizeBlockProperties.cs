/*
 * Exposes a Resize block's six parameters in a property grid, caching each one and writing edits
 * to the project under the keys and fallbacks ResizeExecutor reads. Only Width, Height and
 * ScalePercent are range-checked in their setters. Mode, KeepAspectRatio and Interpolation are
 * stored as given, and undefined enum values are left for the executor to reject. Each setter
 * skips unchanged values, so reassigning the same value causes no project update. Which stored
 * values take effect depends on Mode, as decided in ResizeExecutor.CalculateTargetSize.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class ResizeBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// Cached copies served by the getters; each is updated only by its matching setter after a
        /// real change.
        /// </summary>
        private ResizeMode mode;
        private int width;
        private int height;
        private double scalePercent;
        private bool keepAspectRatio;
        private ResizeInterpolation interpolation;

        public ResizeBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));
            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(nameof(projectBlock));

            // Fallbacks match ResizeExecutor: percent mode at 100 %, 640x480 for exact size,
            // aspect ratio kept, Area interpolation.
            mode = projectManager.GetBlockParameter<ResizeMode>(projectBlock.Id, "Mode", ResizeMode.ScalePercent);
            width = projectManager.GetBlockParameter<int>(projectBlock.Id, "Width", 640);
            height = projectManager.GetBlockParameter<int>(projectBlock.Id, "Height", 480);
            scalePercent = projectManager.GetBlockParameter<double>(projectBlock.Id, "ScalePercent", 100);
            keepAspectRatio = projectManager.GetBlockParameter<bool>(projectBlock.Id, "KeepAspectRatio", true);
            interpolation = projectManager.GetBlockParameter<ResizeInterpolation>(projectBlock.Id, "Interpolation", ResizeInterpolation.Area);
        }
        [Category("Размер")]
        [DisplayName("Режим")]
        [Description("ExactSize задаёт точную ширину и высоту. ScalePercent изменяет размер в процентах.")]
        public ResizeMode Mode
        {
            get => mode;
            set
            {
                // No validation here: an undefined Mode is stored, and the executor's
                // Enum.IsDefined check rejects it at run time.
                if (mode == value)
                    return;

                mode = value;
                projectManager.SetBlockParameter(projectBlock.Id, "Mode", value);
            }
        }

        [Category("Размер")]
        [DisplayName("Ширина")]
        [Description("Целевая ширина изображения в пикселях. Используется в режиме ExactSize.")]
        public int Width
        {
            get => width;
            set
            {
                // Checked and kept in either mode, so a width entered in ScalePercent mode is
                // ready when switching to ExactSize.
                ValidateDimension(value, "Ширина");
                if (width == value)
                    return;

                width = value;
                projectManager.SetBlockParameter(projectBlock.Id, "Width", value);
            }
        }

        [Category("Размер")]
        [DisplayName("Высота")]
        [Description("Целевая высота изображения в пикселях. Используется в режиме ExactSize.")]
        public int Height
        {
            get => height;
            set
            {
                // With KeepAspectRatio on, the executor derives the height and ignores this value,
                // but it is still stored.
                ValidateDimension(value, "Высота");
                if (height == value)
                    return;

                height = value;
                projectManager.SetBlockParameter(projectBlock.Id, "Height", value);
            }
        }

        [Category("Размер")]
        [DisplayName("Масштаб, %")]
        [Description("Размер результата относительно исходного изображения. 100 — исходный размер, 50 — уменьшение в два раза.")]
        public double ScalePercent
        {
            get => scalePercent;
            set
            {
                ValidateScalePercent(value);
                // double.Epsilon is the smallest positive double, so this is effectively an
                // exact-equality test.
                if (Math.Abs(scalePercent - value) < double.Epsilon)
                    return;

                scalePercent = value;
                projectManager.SetBlockParameter(projectBlock.Id, "ScalePercent", value);
            }
        }

        [Category("Размер")]
        [DisplayName("Сохранять пропорции")]
        [Description("При включении ширина считается основной, а высота вычисляется автоматически.")]
        public bool KeepAspectRatio
        {
            get => keepAspectRatio;
            set
            {
                if (keepAspectRatio == value)
                    return;

                keepAspectRatio = value;
                // Turning this on makes the executor compute height as the width times the input's
                // height-to-width ratio.
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "KeepAspectRatio",
                    value);
            }
        }

        [Category("Качество")]
        [DisplayName("Интерполяция")]
        [Description("Способ вычисления новых пикселей. Area рекомендуется для уменьшения, Linear или Cubic — для увеличения.")]
        public ResizeInterpolation Interpolation
        {
            get => interpolation;
            set
            {
                // Stored unchecked; a value with no mapping makes
                // ResizeExecutor.ConvertInterpolation throw.
                if (interpolation == value)
                    return;

                interpolation = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Interpolation",
                    value);
            }
        }

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType;

        /// <summary>
        /// Order is zero-based and is shown one-based.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        /// <summary>
        /// parameterName only feeds the message; the 1 to 32768 range equals ResizeExecutor's own
        /// check.
        /// </summary>
        private static void ValidateDimension(int value, string parameterName)
        {
            if (value < 1 || value > 32768)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"{parameterName} должна быть от 1 до 32768 пикселей.");
            }
        }

        /// <summary>
        /// NaN is tested explicitly because comparisons with NaN are false. At the lower limit, 0.1
        /// % of a 640-pixel width gives 0.64, which the executor rounds to 1.
        /// </summary>
        private static void ValidateScalePercent(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.1 || value > 1000.0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Масштаб должен быть от 0,1 до 1000 процентов.");
            }
        }
    }
}
