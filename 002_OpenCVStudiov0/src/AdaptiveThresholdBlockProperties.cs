/*
 * Binds the five Cv2.AdaptiveThreshold settings of one block to a property grid. The constructor
 * loads each value from the project manager with a default and caches it in a field; each setter
 * validates, returns if the value equals the cached one, and otherwise updates the field and
 * writes it back under the key the constructor read. Block name, type and one-based position are
 * read-only views of the project block.
 */
using System.ComponentModel;

using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Свойства блока адаптивной пороговой бинаризации Cv2.AdaptiveThreshold.
    /// </summary>
    public sealed partial class AdaptiveThresholdBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// Getters return these cached copies, so a change made through the project manager
        /// elsewhere is not seen until a new instance is built.
        /// </summary>
        private AdaptiveThresholdMethodMode method;
        private AdaptiveThresholdTypeMode thresholdType;
        private double maxValue;
        private int blockSize;
        private double c;

        public AdaptiveThresholdBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(nameof(projectBlock));

            // Defaults for a block with no stored value are Gaussian, Binary, 255, 11 and 2; the
            // executor uses the same ones, so an untouched block runs as shown.
            method = projectManager.GetBlockParameter(
                projectBlock.Id, "Method", AdaptiveThresholdMethodMode.Gaussian);

            thresholdType = projectManager.GetBlockParameter(
                projectBlock.Id, "ThresholdType", AdaptiveThresholdTypeMode.Binary);

            maxValue = projectManager.GetBlockParameter(
                projectBlock.Id, "MaxValue", 255.0);

            blockSize = projectManager.GetBlockParameter(
                projectBlock.Id, "BlockSize", 11);

            c = projectManager.GetBlockParameter(
                projectBlock.Id, "C", 2.0);
        }

        [Category("Алгоритм")]
        [DisplayName("Метод")]
        [Description("Способ расчёта локального порога.")]
        public AdaptiveThresholdMethodMode Method
        {
            get => method;
            set
            {
                // The enum setters only skip equal values; an undefined value is stored as is and
                // rejected later when the executor maps it to an OpenCV flag.
                if (method == value)
                    return;

                method = value;
                projectManager.SetBlockParameter(projectBlock.Id, "Method", value);
            }
        }

        [Category("Алгоритм")]
        [DisplayName("Тип порога")]
        [Description("Обычная или инвертированная бинаризация.")]
        public AdaptiveThresholdTypeMode ThresholdType
        {
            get => thresholdType;
            set
            {
                if (thresholdType == value)
                    return;

                thresholdType = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id, "ThresholdType", value);
            }
        }

        [Category("Порог")]
        [DisplayName("Максимальное значение")]
        [Description("Значение белого пикселя после бинаризации.")]
        public double MaxValue
        {
            get => maxValue;
            set
            {
                ValidateMaxValue(value);

                // double.Epsilon is the smallest positive double, so the save is skipped only on
                // an exact match; 254.9 against 255 is still written.
                if (Math.Abs(maxValue - value) < double.Epsilon)
                    return;

                maxValue = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id, "MaxValue", value);
            }
        }

        [Category("Локальная область")]
        [DisplayName("Размер блока")]
        [Description("Нечётный размер локальной области, например 3, 5, 11 или 21.")]
        public int BlockSize
        {
            get => blockSize;
            set
            {
                // Only odd sizes from 3 to 255 pass: 10 throws ArgumentException and 257 throws
                // ArgumentOutOfRangeException.
                ValidateBlockSize(value);

                if (blockSize == value)
                    return;

                blockSize = value;
                projectManager.SetBlockParameter(
                    projectBlock.Id, "BlockSize", value);
            }
        }

        /// <summary>
        /// C is subtracted from the local mean or weighted sum: a neighbourhood mean of 120 with C
        /// = 2 gives threshold 118, so a pixel of 119 becomes MaxValue under Binary and 0 under
        /// BinaryInv.
        /// </summary>
        [Category("Локальная область")]
        [DisplayName("Поправка C")]
        [Description("Значение, вычитаемое из вычисленного локального порога.")]
        public double C
        {
            get => c;
            set
            {
                ValidateC(value);

                if (Math.Abs(c - value) < double.Epsilon)
                    return;

                c = value;
                projectManager.SetBlockParameter(projectBlock.Id, "C", value);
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
        /// Order counts from zero; adding one shows the first block as 1.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        private static void ValidateMaxValue(double value)
        {
            // NaN fails every comparison, so without the IsNaN test it would pass the range
            // checks.
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                value < 0.0 ||
                value > 255.0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Максимальное значение должно быть от 0 до 255.");
            }
        }

        private static void ValidateBlockSize(int value)
        {
            if (value < 3 ||
                value > 255)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Размер блока должен быть от 3 до 255.");
            }

            // Reached only for values already inside 3..255, so parity gets its own message
            // separate from the range message.
            if (value % 2 == 0)
            {
                throw new ArgumentException(
                    "Размер блока должен быть нечётным.");
            }
        }

        private static void ValidateC(double value)
        {
            // The range is symmetric; a negative C lifts the threshold above the local mean
            // instead of lowering it.
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                value < -255.0 ||
                value > 255.0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Поправка C должна быть от -255 до 255.");
            }
        }
    }
}
