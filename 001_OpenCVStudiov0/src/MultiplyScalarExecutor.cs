using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class MultiplyScalarExecutor : IImageBlockExecutor
    {
    }
}
