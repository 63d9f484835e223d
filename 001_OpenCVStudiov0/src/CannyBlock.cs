using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class CannyBlockProperties
{
}

/// <summary>
/// Runs Canny edge detection on a single-channel image. The thresholds and aperture are checked
/// before any colour conversion.
/// </summary>
public sealed partial class CannyExecutor : IImageBlockExecutor
{
}
