using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class BoundingRectBlockProperties
{
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; }

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; }

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }

    [Category("Результат")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    [Description("Для каждого входного контура вычисляется обычный прямоугольник, параллельный осям изображения.")]
    public string Description => "x, y — координаты левого верхнего угла прямоугольника. Width и Height — его ширина и высота.";
}
