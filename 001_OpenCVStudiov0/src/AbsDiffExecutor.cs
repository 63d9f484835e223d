using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Two-input block. Getting the second image and handling its absence are left to the shared
/// Combine helper.
/// </summary>
internal sealed class AbsDiffExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => BlockTypes.AbsDiff;

    /// <summary>
    /// The output matrix comes from AllocateOutput(src, second), so its size and type are decided
    /// there rather than by AbsDiff.
    /// </summary>
    public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        => Combine(
            context,
            block,
            projectManager,
            (src, second, block) => Cv2.AbsDiff(src, second, AllocateOutput(src, second)));
}
