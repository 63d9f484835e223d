using OpenCvSharp;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class CompareScalarBlockProperties
{
}

/// <summary>
/// Compares every pixel with a fixed value. Each compared element becomes 255 where the comparison
/// holds and 0 where it doesn't.
/// </summary>
public sealed partial class CompareScalarExecutor : IImageBlockExecutor
{
}
