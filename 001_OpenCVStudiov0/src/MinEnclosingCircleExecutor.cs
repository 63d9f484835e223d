using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes the minimum enclosing circle of each contour and stores the list on the context.
    /// The image is untouched.
    /// </summary>
    internal sealed partial class MinEnclosingCircleExecutor
        : IPipelineBlockExecutor
    {
    }
}
