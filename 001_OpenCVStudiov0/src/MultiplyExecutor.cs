using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Multiplies the current image by the second image element by element, and the product
    /// replaces the current image.
    /// </summary>
    internal sealed partial class MultiplyExecutor
        : TwoImagePipelineBlockExecutorBase
    {
    }
}
