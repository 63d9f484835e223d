using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class AddWeightedExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => BlockTypes.AddWeighted;

    /// <summary>
    /// The result is alpha·src + beta·second + gamma, saturated on 8-bit. For example, alpha 0.5,
    /// beta 0.5, gamma 0 with pixels 100 and 200 gives 150.
    /// </summary>
    public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        => Combine(
            context,
            block,
            projectManager,
            (src, second, block) => Cv2.AddWeighted(
                src,
                block.AddWeightedAlpha,
                second,
                block.AddWeightedBeta,
                block.AddWeightedGamma,
                AllocateOutput(src, second)));
}
