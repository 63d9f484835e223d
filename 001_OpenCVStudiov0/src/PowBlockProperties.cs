using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for raising each pixel to a power.
    /// </summary>
    public sealed class PowBlockProperties
    {
        [Category("Параметры")]
        [DisplayName("Степень")]
        [Description("Степень возведения значения пикселя.")]
        public double Power
        {
            get;
            set;
        }

        /// <summary>
        /// These help texts are shown only in the panel.
        /// </summary>
        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description => "Не обрезает значения пикселей." +
                                    "Если тип результата совпадает с типом входного изображения, значения насыщаются по границам типа. " +
                                    "Для отрицательных значений и вещественной степени CV_8U преобразуется в CV_32F, чтобы сохранить математически корректный результат.";

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => "Возведение в степень";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => "Pow";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position
        {
            get;
        }
    }
}
