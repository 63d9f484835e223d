using System.ComponentModel;
using OpenCvSharp;
using static OpenCvSharp.Cv2;

namespace OpenCVStudio_v0;

public sealed partial class ColorChannelBlockProperties
{
}

/// <summary>
/// Converts a three-channel BGR image into the chosen colour space and returns one of its channels
/// as a new single-channel Mat.
/// </summary>
public sealed partial class ColorChannelExecutor : IImageBlockExecutor
{
}
