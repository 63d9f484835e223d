using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class AddExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => BlockTypes.Add;

    /// <summary>
    /// Cv2.Add saturates, so on 8-bit images 200 + 100 gives 255 rather than wrapping.
    /// </summary>
    public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        => Combine(
            context,
            block,
            projectManager,
            (src, second, block) => Cv2.Add(src, second, AllocateOutput(src, second)));
}
