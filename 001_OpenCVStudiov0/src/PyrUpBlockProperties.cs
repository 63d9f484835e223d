using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a PyrUp block; member names are the parameter keys the executor reads.
    /// </summary>
    public sealed class PyrUpBlockProperties
    {
        /// <summary>
        /// The executor accepts 1 to 6, two fewer than PyrDown, since each level about doubles both
        /// sides.
        /// </summary>
        [Category("Пирамида изображения")]
        [DisplayName("Количество уровней")]
        [Description(
            "Количество последовательных увеличений изображения. " +
            "Каждый уровень увеличивает ширину и высоту примерно в два раза. " +
            "Допустимый диапазон: от 1 до 6.")]
        public int Levels { get; set; } = 1;

        /// <summary>
        /// Every value except Reflect101 is rejected by the executor.
        /// </summary>
        [Category("Границы изображения")]
        [DisplayName("Обработка границ")]
        [Description(
            "Способ вычисления пикселей за пределами изображения. " +
            "Для PyrUp OpenCV поддерживает только режим Reflect101.")]
        public RotateBorderMode BorderMode { get; set; } =
            RotateBorderMode.Reflect101;

        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => OpenCvBlockCatalog.PyrUp.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.PyrUp.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
