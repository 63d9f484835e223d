using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the "MorphologyBlock" type, which is run by MorphologyBlockExecutorAdapter.
    /// </summary>
    public sealed class MorphologyBlockProperties
    {
        [Category("Операция")]
        [DisplayName("Операция")]
        [Description(
            "Тип морфологической обработки.")]
        public MorphologyOperationMode Operation
        {
            get;
            set;
        }

        [Category("Ядро")]
        [DisplayName("Форма ядра")]
        [Description(
            "Rectangle, Ellipse или Cross.")]
        public MorphologyKernelShape KernelShape
        {
            get;
            set;
        }

        /// <summary>
        /// Width and height are independent, so the kernel may be non-square. For example, 5 × 1
        /// acts only horizontally.
        /// </summary>
        [Category("Ядро")]
        [DisplayName("Ширина")]
        [Description(
            "Ширина структурного элемента.")]
        public int KernelWidth
        {
            get;
            set;
        }

        [Category("Ядро")]
        [DisplayName("Высота")]
        [Description(
            "Высота структурного элемента.")]
        public int KernelHeight
        {
            get;
            set;
        }

        /// <summary>
        /// A value of zero or less falls back to the default iteration count.
        /// </summary>
        [Category("Выполнение")]
        [DisplayName("Количество повторов")]
        [Description(
            "Сколько раз будет выполнена " +
            "операция.")]
        public int Iterations
        {
            get;
            set;
        }

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName =>
            "Морфологическая обработка изображения";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            "MorphologyBlock";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position
        {
            get;
        }
    }
}
