using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class BrightnessContrastBlockProperties
{
}

/// <summary>
/// Applies output = input × Contrast + Brightness and saturates the result in the input's type. The values
/// are read from the block's string parameters, not from the properties class.
/// </summary>
public sealed partial class BrightnessContrastExecutor : IImageBlockExecutor
{
}
