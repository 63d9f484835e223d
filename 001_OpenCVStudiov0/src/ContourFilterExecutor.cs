/*
 * Declares, inside the executor class, a private value record grouping minimum and maximum bounds
 * for contour area, width, height and perimeter.
 */
namespace OpenCVStudio_v0;

internal sealed partial class ContourFilterExecutor
    : IPipelineBlockExecutor
{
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
