namespace OpenCVStudio_v0;

/// <summary>
/// Chooses whether epsilon is an absolute pixel distance or a percentage of the contour perimeter.
/// </summary>
public enum ApproxPolyDPEpsilonMode
{
    Pixels = 0,
    PerimeterPercent = 1
}
