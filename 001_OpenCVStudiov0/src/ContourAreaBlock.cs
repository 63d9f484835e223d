using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// When Oriented is on, an area's sign follows the direction of the contour's points, so negative
/// areas can appear.
/// </summary>
public sealed class ContourAreaBlockProperties
{
    [Category("Расчёт")]
    [DisplayName("Ориентированная площадь")]
    [Description("Если выключено, площадь всегда положительная. Если включено, знак площади зависит от направления точек контура.")]
    public bool Oriented { get; set; }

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

/// <summary>
/// Areas are indexed like the input contours. On empty input the minimum and maximum return 0,
/// where LINQ Min and Max would throw. Signed areas can cancel each other out in TotalArea.
/// </summary>
public sealed class ContourAreaData
{
    public double[] Areas { get; init; } = [];

    public int Count => Areas.Length;

    public bool IsEmpty => Count == 0;

    public double MinimumArea => IsEmpty ? 0.0 : Areas.Min();

    public double MaximumArea => IsEmpty ? 0.0 : Areas.Max();

    public double TotalArea => Areas.Sum();

    /// <summary>
    /// There is no range check, so an index outside 0..Count-1 throws IndexOutOfRangeException.
    /// </summary>
    public double GetArea(int contourIndex)
    {
        return Areas[contourIndex];
    }
}

internal sealed partial class ContourAreaExecutor
    : IPipelineBlockExecutor
{
    public string BlockType => ContourAreaBlock.BlockType;
}
