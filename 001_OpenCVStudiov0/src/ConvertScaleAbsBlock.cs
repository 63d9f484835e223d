using System.ComponentModel;
using System.Globalization;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class ConvertScaleAbsBlockProperties
{
}

/// <summary>
/// Computes |Alpha × pixel + Beta| and saturates it to 8 bits. With alpha 2 and beta −300, a pixel
/// of 100 gives |−100| = 100, and a pixel of 0 gives 300, stored as 255.
/// </summary>
public sealed partial class ConvertScaleAbsExecutor : IImageBlockExecutor
{
}
