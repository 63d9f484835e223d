using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the median filter block. The executor reads KernelSize through
    /// MedianBlurConstants.KernelSizeName.
    /// </summary>
    public sealed class MedianBlurBlockProperties
    {
        /// <summary>
        /// The executor replaces zero or negative values with the default and raises an even value
        /// by one.
        /// </summary>
        [Category("Фильтр")]
        [DisplayName("Размер ядра")]
        [Description("Размер области медианного фильтра. Значение должно быть нечётным: 3, 5, 7, 9 и далее. Чем больше ядро, тем сильнее удаление шума.")]
        public int KernelSize
        {
            get;
            set;
        }

        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => "Медианный фильтр";

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => "MedianBlur";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position
        {
            get;
        }
    }
}
