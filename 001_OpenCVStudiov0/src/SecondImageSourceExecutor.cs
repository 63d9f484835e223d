using OpenCvSharp;

namespace OpenCVStudio_v0
{
    internal sealed partial class SecondImageSourceExecutor
        : IPipelineBlockExecutor
    {
    }
}
