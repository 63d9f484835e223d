using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Shifts an image by a whole-pixel offset with an affine warp and returns a new Mat owned by the
/// caller.
/// </summary>
public sealed partial class TranslateExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Unknown values fall back to Linear instead of throwing.
    /// </summary>
    private static InterpolationFlags ToInterpolationFlags(ResizeInterpolation interpolation)
    {
        return interpolation switch
        {
            ResizeInterpolation.Nearest => InterpolationFlags.Nearest,
            ResizeInterpolation.Linear => InterpolationFlags.Linear,
            ResizeInterpolation.Cubic => InterpolationFlags.Cubic,
            ResizeInterpolation.Area => InterpolationFlags.Area,
            ResizeInterpolation.Lanczos4 => InterpolationFlags.Lanczos4,
            _ => InterpolationFlags.Linear
        };
    }

    /// <summary>
    /// Unknown values fall back to Constant. RotateBorderMode has no Wrap entry, so Wrap can never
    /// be selected here.
    /// </summary>
    private static BorderTypes ToBorderType(RotateBorderMode borderMode)
    {
        return borderMode switch
        {
            RotateBorderMode.Constant => BorderTypes.Constant,
            RotateBorderMode.Replicate => BorderTypes.Replicate,
            RotateBorderMode.Reflect => BorderTypes.Reflect,
            RotateBorderMode.Reflect101 => BorderTypes.Reflect101,
            _ => BorderTypes.Constant
        };
    }
}
