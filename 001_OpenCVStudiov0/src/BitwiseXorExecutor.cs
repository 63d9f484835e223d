using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class BitwiseXorExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => BlockTypes.BitwiseXor;

    public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        => Combine(context, block, projectManager, (src, second, block) => Cv2.BitwiseXor(src, second, AllocateOutput(src, second)));
}
