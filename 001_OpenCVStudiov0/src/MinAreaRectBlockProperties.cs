using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Describes the minimum-area rectangle block. It has no editable settings.
    /// </summary>
    public sealed class MinAreaRectBlockProperties
    {
        [Category("Расчёт")]
        [DisplayName("Метод")]
        [Description(
            "Вычисляет минимальный по " +
            "площади повёрнутый прямоугольник " +
            "для каждого контура.")]
        [ReadOnly(true)]
        public string Method =>
            "Cv2.MinAreaRect";

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => "Мин площ прямоугольник";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => "MinAreaRect";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
