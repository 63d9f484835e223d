using System.ComponentModel;
using OpenCvSharp;
using static OpenCvSharp.Cv2;

namespace OpenCVStudio_v0;

public sealed partial class DemosaicingBlockProperties
{
}

/// <summary>
/// Rebuilds BGR colour from a single-channel Bayer mosaic. The output has the same size and three
/// channels, or one with the Gray algorithm.
/// </summary>
public sealed partial class DemosaicingExecutor : IImageBlockExecutor
{
}
