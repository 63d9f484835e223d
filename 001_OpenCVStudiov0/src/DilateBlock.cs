using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class DilateBlockProperties
{
}

/// <summary>
/// Dilation sets each pixel to the maximum under the kernel, which grows bright regions.
/// </summary>
public sealed partial class DilateExecutor : IImageBlockExecutor
{
}
