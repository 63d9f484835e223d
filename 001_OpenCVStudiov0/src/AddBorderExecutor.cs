/*
 * Expands one value into a Scalar that matches the input Mat's channel count.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AddBorderExecutor : IImageBlockExecutor
{
    private static Scalar CreateScalar(Mat input, double value)
    {
        // Four channels keep 255 in the fourth slot, so value 0 gives (0,0,0,255); two-channel
        // input falls back to one value.
        return input.Type().Channels switch
        {
            1 => new Scalar(value),
            3 => new Scalar(value, value, value),
            4 => new Scalar(value, value, value, 255),
            _ => new Scalar(value)
        };
    }
}
