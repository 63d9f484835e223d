using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class BitwiseOrExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => BlockTypes.BitwiseOr;

    public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        => Combine(context, block, projectManager, (src, second, block) => Cv2.BitwiseOr(src, second, AllocateOutput(src, second)));
}
