using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Adds a minimum-area rectangle for each contour to the context. The image is not changed.
    /// </summary>
    internal sealed partial class MinAreaRectExecutor
        : IPipelineBlockExecutor
    {
    }
}
