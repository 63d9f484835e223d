using OpenCvSharp;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class CopyMakeBorderBlockProperties
{
}

/// <summary>
/// Pads the image by the given number of pixels on each side. A 100×80 image with 25 on every side
/// becomes 150×130.
/// </summary>
public sealed partial class CopyMakeBorderExecutor
    : IImageBlockExecutor
{
}
