using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for multiplying the image by a constant.
    /// </summary>
    public sealed class MultiplyScalarBlockProperties
    {
        [Category("Параметры")]
        [DisplayName("Коэффициент")]
        [Description("Множитель яркости изображения.")]
        public double Scale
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
                                "Умножает яркость всего изображения на указанный коэффициент. " +
                                "Значения, превышающие пределы выбранного типа изображения, насыщаются при сохранении в integer-типы. " +
                                "Для float и вещественного CV_64F изображения результат может выходить за диапазон 0…1.";

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => "Умножение изображения на коэффициент";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => "MultiplyScalar";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position
        {
            get;
        }
    }
}
