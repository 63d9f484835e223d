using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class DivideBlockProperties
{
}

/// <summary>
/// Divides the first image by the second element by element with scale 1. Emptiness, size and depth
/// are checked before dividing.
/// </summary>
internal sealed partial class DivideExecutor
    : TwoImagePipelineBlockExecutorBase
{
}
