using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Applies Cv2.MedianBlur, which requires an odd kernel size greater than 1.
    /// </summary>
    public sealed partial class MedianBlurExecutor : IImageBlockExecutor
    {
    }
}
