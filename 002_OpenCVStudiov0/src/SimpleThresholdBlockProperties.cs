/*
 * Exposes the three SimpleThreshold settings of one pipeline block for editing in a PropertyGrid,
 * together with the block's read-only name, type and position. The constructor reads each setting
 * once from the ProjectManager into a private field, using the same keys and defaults as
 * SimpleThresholdExecutor, so both work from the same values for a block. Each setter validates
 * where needed and returns early if the value is unchanged. Otherwise it updates the field and
 * writes the value back under the same key, while the getters only return the cached field.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Контроллер параметров блока SimpleThreshold.
    ///
    /// PropertyGrid отображает этот класс. Каждое изменение значения
    /// сразу записывается в блок конвейера и сохраняется в проекте.
    /// </summary>
    public sealed class SimpleThresholdBlockProperties
    {
        /// <summary>
        /// The manager and block are fixed at construction; every setter writes through this
        /// manager to this block's Id.
        /// </summary>
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// These are cached copies of the stored parameters; they are read from the project only in
        /// the constructor and afterwards change only through the setters below.
        /// </summary>
        private double thresholdValue;
        private double maxValue;
        private SimpleThresholdType thresholdType;

        public SimpleThresholdBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager =
                projectManager ??
                throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock =
                projectBlock ??
                throw new ArgumentNullException(nameof(projectBlock));

            // The defaults 128, 255 and Binary match those in SimpleThresholdExecutor.Execute; if
            // one changes without the other, the grid would show a different value than the
            // executor uses whenever the default is taken.
            thresholdValue = projectManager.GetBlockParameter(
                projectBlock.Id,
                "ThresholdValue",
                128.0);

            maxValue = projectManager.GetBlockParameter(
                projectBlock.Id,
                "MaxValue",
                255.0);

            thresholdType = projectManager.GetBlockParameter(
                projectBlock.Id,
                "ThresholdType",
                SimpleThresholdType.Binary);
        }

        /// <summary>
        /// Тип пороговой обработки.
        /// </summary>
        [Category("Порог")]
        [DisplayName("Тип порога")]
        [Description("Способ выполнения пороговой обработки.")]
        public SimpleThresholdType ThresholdType
        {
            get => thresholdType;
            set
            {
                // Returning on an unchanged value means the project is not written when the grid
                // assigns the same value again.
                if (thresholdType == value)
                    return;

                thresholdType = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "ThresholdType",
                    value);
            }
        }

        /// <summary>
        /// Пороговое значение яркости.
        ///
        /// Допустимый диапазон соответствует
        /// возможным значениям 8-битного
        /// одноканального изображения.
        /// </summary>
        [Category("Порог")]
        [DisplayName("Значение порога")]
        [Description("Порог яркости от 0 до 255.")]
        public double ThresholdValue
        {
            get => thresholdValue;
            set
            {
                // Validation runs before the equality check, so an out-of-range value throws and
                // leaves both the field and the stored parameter untouched; for example 300
                // throws, while 255 is accepted.
                ValidateByteRange(value, "Значение порога");

                if (thresholdValue == value)
                    return;

                thresholdValue = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "ThresholdValue",
                    value);
            }
        }

        /// <summary>
        /// Значение, которое будет присвоено
        /// пикселям, прошедшим пороговую обработку.
        ///
        /// По умолчанию это 255,
        /// что даёт белый результат.
        /// </summary>
        [Category("Порог")]
        [DisplayName("Максимальное значение")]
        [Description("Значение белого пикселя после бинаризации.")]
        public double MaxValue
        {
            get => maxValue;
            set
            {
                ValidateByteRange(value, "Максимальное значение");

                if (maxValue == value)
                    return;

                maxValue = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "MaxValue",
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
        /// Order is shown one-based: a block with Order 0 appears as position 1.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        /// <summary>
        /// Accepts the closed range 0 to 255 inclusive and is shared by ThresholdValue and
        /// MaxValue; parameterName only fills in the error message.
        /// </summary>
        private static void ValidateByteRange(
            double value,
            string parameterName)
        {
            if (value < 0.0 || value > 255.0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"{parameterName} должно быть от 0 до 255.");
            }
        }
    }
}
