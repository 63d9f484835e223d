namespace OpenCVStudio_v0;

/// <summary>
/// Count and IsEmpty are taken from Contours alone. Hierarchy is a separate array and can have a
/// different length.
/// </summary>
public sealed class ContourData
{
    public OpenCvSharp.Point[][] Contours { get; init; } = [];

    public OpenCvSharp.HierarchyIndex[] Hierarchy { get; init; } = [];

    public int Count => Contours.Length;

    public bool IsEmpty => Count == 0;
}
