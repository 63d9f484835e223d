using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Raises every pixel to Power with Cv2.Pow, and the output keeps the input type.
    /// </summary>
    public sealed partial class PowExecutor : IImageBlockExecutor
    {
    }
}
