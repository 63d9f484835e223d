namespace OpenCVStudio_v0
{
    /// <summary>
    /// Replaces the current image with first minus second, after checking that both images have
    /// the same size and type.
    /// </summary>
    internal sealed partial class SubtractExecutor
        : TwoImagePipelineBlockExecutorBase
    {
    }
}
