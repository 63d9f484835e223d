/*
 * Binds the Cv2.CopyMakeBorder settings of one block, four side widths plus the fill mode and
 * constant fill value, to a property grid. The constructor reads each setting from the project
 * manager with a default and caches it; every setter validates, skips a value equal to the cached
 * one, and otherwise updates the cache and stores the value under the key it was read from. The
 * block's name, type and one-based position are shown read-only.
 */
using System.ComponentModel;

using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Свойства блока добавления полей вокруг изображения Cv2.CopyMakeBorder.
    /// </summary>
    public sealed partial class AddBorderBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// Getters return these cached settings; defaults are 50 pixels on each side, Constant mode
        /// and fill 0.
        /// </summary>
        private int top;
        private int bottom;
        private int left;
        private int right;
        private RotateBorderMode borderMode;
        private double borderValue;

        public AddBorderBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(nameof(projectBlock));

            // Cv2.CopyMakeBorder adds Top+Bottom rows and Left+Right columns, so the defaults turn
            // a 640×480 image into 740×580.
            top = projectManager.GetBlockParameter(projectBlock.Id, "Top", 50);
            bottom = projectManager.GetBlockParameter(projectBlock.Id, "Bottom", 50);
            left = projectManager.GetBlockParameter(projectBlock.Id, "Left", 50);
            right = projectManager.GetBlockParameter(projectBlock.Id, "Right", 50);

            borderMode = projectManager.GetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                RotateBorderMode.Constant);

            borderValue = projectManager.GetBlockParameter(
                projectBlock.Id,
                "BorderValue",
                0.0);
        }

        [Category("Размер полей")]
        [DisplayName("Сверху")]
        [Description("Количество добавляемых пикселей сверху.")]
        public int Top
        {
            get => top;
            set
            {
                // The label passed in goes into the error text, so each side names itself when its
                // value is out of range.
                ValidateBorderSize(value, "Верхнее поле");

                // Equal values are not written back, so re-entering the same number in the grid
                // leaves the project untouched.
                if (top == value)
                    return;

                top = value;
                projectManager.SetBlockParameter(projectBlock.Id, "Top", value);
            }
        }

        [Category("Размер полей")]
        [DisplayName("Снизу")]
        [Description("Количество добавляемых пикселей снизу.")]
        public int Bottom
        {
            get => bottom;
            set
            {
                ValidateBorderSize(value, "Нижнее поле");

                if (bottom == value)
                    return;

                bottom = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Bottom",
                    value);
            }
        }

        [Category("Размер полей")]
        [DisplayName("Слева")]
        [Description("Количество добавляемых пикселей слева.")]
        public int Left
        {
            get => left;
            set
            {
                ValidateBorderSize(value, "Левое поле");

                if (left == value)
                    return;

                left = value;
                projectManager.SetBlockParameter(projectBlock.Id, "Left", value);
            }
        }

        [Category("Размер полей")]
        [DisplayName("Справа")]
        [Description("Количество добавляемых пикселей справа.")]
        public int Right
        {
            get => right;
            set
            {
                ValidateBorderSize(value, "Правое поле");

                if (right == value)
                    return;

                right = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Right",
                    value);
            }
        }

        /// <summary>
        /// For a row a b c with two border pixels on the left, the described rules give b a | a b c
        /// for Reflect and c b | a b c for Reflect101.
        /// </summary>
        [Category("Заполнение")]
        [DisplayName("Режим")]
        [Description(
            "Constant — постоянное значение. " +
            "Replicate — повтор крайнего пикселя. " +
            "Reflect — зеркальное отражение. " +
            "Reflect101 — отражение без повторения крайнего пикселя.")]
        public RotateBorderMode BorderMode
        {
            get => borderMode;
            set
            {
                // Enum.IsDefined rejects integers cast to RotateBorderMode that name no member,
                // which the equality check alone would let through.
                if (!Enum.IsDefined(value))
                {
                    throw new ArgumentOutOfRangeException(
                        nameof(value),
                        value,
                        "Неизвестный режим заполнения полей.");
                }

                if (borderMode == value)
                    return;

                borderMode = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "BorderMode",
                    value);
            }
        }

        [Category("Заполнение")]
        [DisplayName("Значение фона")]
        [Description(
            "Значение заполнения в режиме Constant. " +
            "0 — чёрный, 255 — белый.")]
        public double BorderValue
        {
            get => borderValue;
            set
            {
                // NaN answers false to both range comparisons, so it is rejected explicitly; the
                // accepted value is one intensity from 0 (black) to 255 (white).
                if (double.IsNaN(value) ||
                    double.IsInfinity(value) ||
                    value < 0.0 ||
                    value > 255.0)
                {
                    throw new ArgumentOutOfRangeException(
                        nameof(value),
                        value,
                        "Значение фона должно быть от 0 до 255.");
                }

                // The difference is below double.Epsilon only when the two doubles are equal, so
                // any real change is written back.
                if (Math.Abs(borderValue - value) < double.Epsilon)
                    return;

                borderValue = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "BorderValue",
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
        /// Order counts from zero; the grid shows the first block as position 1.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        private static void ValidateBorderSize(int value, string parameterName)
        {
            // Each side is limited to 0..100000 pixels; zero adds nothing on that side and
            // negatives are refused.
            if (value < 0 || value > 100000)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"{parameterName} должно быть от 0 до 100000 пикселей.");
            }
        }
    }
}
