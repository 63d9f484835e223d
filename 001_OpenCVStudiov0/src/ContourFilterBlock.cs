using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Limits for dropping contours by area, by bounding-box width and height, and by perimeter.
/// </summary>
public sealed partial class ContourFilterBlockProperties
{
}

internal sealed partial class ContourFilterExecutor
    : IPipelineBlockExecutor
{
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
