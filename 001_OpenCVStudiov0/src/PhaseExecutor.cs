using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes the per-pixel gradient angle from Sobel X and Y, then stretches the angle range to
    /// 0..255.
    /// </summary>
    public sealed partial class PhaseExecutor : IImageBlockExecutor
    {
    }
}
