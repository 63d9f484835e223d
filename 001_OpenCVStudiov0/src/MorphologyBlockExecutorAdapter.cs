namespace OpenCVStudio_v0
{
    internal sealed partial class MorphologyBlockExecutorAdapter
        : IImageBlockExecutor
    {
    }
}
