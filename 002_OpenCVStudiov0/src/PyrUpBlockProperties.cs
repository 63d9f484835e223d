/*
 * Keeps cached copies of a PyrUp block's Levels and BorderMode and shows them with read-only block
 * details in a property grid. Edits are written back through ProjectManager. The constructor loads
 * both values with the same fallbacks PyrUpExecutor uses and does not validate them. Each setter
 * validates, returns early on an unchanged value, then updates the cache and the project in that
 * order, so a rejected value changes neither.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid wrapper for a PyrUp block. Levels are limited to 1–6 and the border mode must
    /// be Reflect101, matching PyrUpExecutor.
    /// Property-grid view of a PyrUp block; member names are the parameter keys the executor reads.
    /// </summary>
    public sealed partial class PyrUpBlockProperties
    {
        /// <summary>
        /// Same bounds as PyrUpExecutor; if they drifted apart, the grid could accept a level count
        /// that execution rejects.
        /// </summary>
        private const int MinimumLevels = 1;
        private const int MaximumLevels = 6;

        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        private int levels;
        private RotateBorderMode borderMode;

        public PyrUpBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(nameof(projectBlock));

            // Falls back to MinimumLevels, so a new block upsamples once.
            levels = projectManager.GetBlockParameter<int>(
                projectBlock.Id,
                "Levels",
                MinimumLevels);

            // The fallback is the one mode the setter and the executor accept.
            borderMode =
                projectManager.GetBlockParameter<RotateBorderMode>(
                    projectBlock.Id,
                    "BorderMode",
                    RotateBorderMode.Reflect101);
        }
        [Category("Пирамида изображения")]
        [DisplayName("Количество уровней")]
        [Description(
            "Количество последовательных увеличений изображения. " +
            "Каждый уровень увеличивает ширину и высоту примерно в два раза. " +
            "Допустимый диапазон: от 1 до 6.")]
        public int Levels
        {
            // Returns the cached value, which only the constructor and this setter assign.
            get => levels;
            set
            {
                ValidateLevels(value);

                // An unchanged value causes no project write.
                if (levels == value)
                    return;

                levels = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Levels",
                    value);
            }
        }

        [Category("Границы изображения")]
        [DisplayName("Обработка границ")]
        [Description(
            "Способ вычисления пикселей за пределами изображения. " +
            "Для PyrUp OpenCV поддерживает только режим Reflect101.")]
        public RotateBorderMode BorderMode
        {
            get => borderMode;
            set
            {
                // Any mode other than Reflect101 throws here, so picking another entry in the grid
                // leaves the stored mode as it was.
                ValidateBorderMode(value);

                if (borderMode == value)
                    return;

                borderMode = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "BorderMode",
                    value);
            }
        }
        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType;

        /// <summary>
        /// Order 0 is shown as position 1.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        /// <summary>
        /// Accepts 1 to 6 inclusive.
        /// </summary>
        private static void ValidateLevels(int value)
        {
            if (value < MinimumLevels || value > MaximumLevels)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Количество уровней должно находиться в диапазоне от {MinimumLevels} до {MaximumLevels}.");
            }
        }

        private static void ValidateBorderMode(RotateBorderMode value)
        {
            // IsDefined rejects integers cast to the enum that name no member, reporting
            // ArgumentOutOfRangeException before the Reflect101 rule applies; defined but
            // unsupported modes get ArgumentException instead.
            if (!Enum.IsDefined(value))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Неизвестный режим обработки границ.");
            }

            if (value != RotateBorderMode.Reflect101)
            {
                throw new ArgumentException(
                    "Блок PyrUp поддерживает только режим Reflect101.",
                    nameof(value));
            }
        }
    }
}
