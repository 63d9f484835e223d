using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class BitwiseAndExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => BlockTypes.BitwiseAnd;

    /// <summary>
    /// Requires inputs the bitwise operation can pair, as AllocateOutput decides; every bit plane
    /// is used and no mask is applied.
    /// </summary>
    public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        => Combine(context, block, projectManager, (src, second, block) => Cv2.BitwiseAnd(src, second, AllocateOutput(src, second)));
}
