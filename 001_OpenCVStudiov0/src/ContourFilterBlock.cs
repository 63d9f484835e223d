using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Limits for dropping contours by area, by bounding-box width and height, and by perimeter. No
/// initializers are set, so a new instance starts with every limit at 0.
/// </summary>
public sealed class ContourFilterBlockProperties
{
    [Category("Площадь")]
    [DisplayName("Минимальная площадь")]
    [Description("Контуры с площадью меньше этого значения будут удалены.")]
    public double MinimumArea { get; set; }

    [Category("Площадь")]
    [DisplayName("Максимальная площадь")]
    [Description("Контуры с площадью больше этого значения будут удалены.")]
    public double MaximumArea { get; set; }

    [Category("Размер")]
    [DisplayName("Минимальная ширина")]
    [Description("Минимальная ширина ограничивающего прямоугольника контура.")]
    public int MinimumWidth { get; set; }

    [Category("Размер")]
    [DisplayName("Максимальная ширина")]
    [Description("Максимальная ширина ограничивающего прямоугольника контура.")]
    public int MaximumWidth { get; set; }

    [Category("Размер")]
    [DisplayName("Минимальная высота")]
    [Description("Минимальная высота ограничивающего прямоугольника контура.")]
    public int MinimumHeight { get; set; }

    [Category("Размер")]
    [DisplayName("Максимальная высота")]
    [Description("Максимальная высота ограничивающего прямоугольника контура.")]
    public int MaximumHeight { get; set; }

    [Category("Периметр")]
    [DisplayName("Минимальный периметр")]
    [Description("Контуры с меньшим периметром будут удалены.")]
    public double MinimumPerimeter { get; set; }

    [Category("Периметр")]
    [DisplayName("Максимальный периметр")]
    [Description("Контуры с большим периметром будут удалены.")]
    public double MaximumPerimeter { get; set; }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }
}

internal sealed partial class ContourFilterExecutor
    : IPipelineBlockExecutor
{
    public string BlockType => ContourFilterBlock.BlockType;

    /// <summary>
    /// The parsed limits are held together as one immutable value, so a single filtering pass uses
    /// one consistent set.
    /// </summary>
    private readonly record struct FilterParameters(
        double MinimumArea,
        double MaximumArea,
        int MinimumWidth,
        int MaximumWidth,
        int MinimumHeight,
        int MaximumHeight,
        double MinimumPerimeter,
        double MaximumPerimeter);
}
