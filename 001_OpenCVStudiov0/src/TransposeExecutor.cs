namespace OpenCVStudio_v0;

/// <summary>
/// Swaps rows and columns, so a W×H image becomes H×W. Example: 640×480 becomes 480×640.
/// </summary>
public sealed partial class TransposeExecutor : IImageBlockExecutor
{
}
