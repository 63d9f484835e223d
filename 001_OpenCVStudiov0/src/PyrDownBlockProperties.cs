using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a PyrDown block; member names double as parameter names read by the
    /// executor.
    /// </summary>
    public sealed class PyrDownBlockProperties
    {
        /// <summary>
        /// The executor rejects values outside 1 to 8 at run time; the grid itself does not enforce
        /// the range.
        /// </summary>
        [Category("Пирамида изображения")]
        [DisplayName("Количество уровней")]
        [Description(
            "Количество последовательных уменьшений изображения. " +
            "Каждый уровень уменьшает ширину и высоту примерно в два раза. " +
            "Допустимый диапазон: от 1 до 8.")]
        public int Levels { get; set; } = 1;

        /// <summary>
        /// Constant is accepted here but rejected by the executor.
        /// </summary>
        [Category("Границы изображения")]
        [DisplayName("Обработка границ")]
        [Description(
            "Способ вычисления пикселей за пределами изображения. " +
            "Для PyrDown режим Constant не поддерживается.")]
        public RotateBorderMode BorderMode { get; set; } =
            RotateBorderMode.Reflect101;

        /// <summary>
        /// Read-only display values taken from the catalog, not stored in the block.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => OpenCvBlockCatalog.PyrDown.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.PyrDown.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
