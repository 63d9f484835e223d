using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// When Oriented is on, an area's sign follows the direction of the contour's points, so negative
/// areas can appear.
/// </summary>
public sealed partial class ContourAreaBlockProperties
{
}

/// <summary>
/// Areas are indexed like the input contours. On empty input the minimum and maximum return 0,
/// where LINQ Min and Max would throw. Signed areas can cancel each other out in TotalArea.
/// </summary>
public sealed partial class ContourAreaData
{
}

internal sealed partial class ContourAreaExecutor
    : IPipelineBlockExecutor
{
}
