/*
 * Lets one MorphologyExecutor serve several block types by fixing the operation for each type.
 * Each Execute writes its fixed operation into the block's Operation parameter, then runs a new
 * MorphologyExecutor with the same input, block and project manager. That write replaces whatever
 * operation was stored for the block, including a value set through MorphologyBlockProperties.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class MorphologyBlockExecutorAdapter : IImageBlockExecutor
{
    private readonly string blockType;
    private readonly MorphologyOperationMode operation;

    public MorphologyBlockExecutorAdapter(
        string blockType,
        MorphologyOperationMode operation)
    {
        this.blockType = blockType;
        this.operation = operation;
    }

    public string BlockType => blockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        // Written before delegating, so the value is already stored when MorphologyExecutor runs
        // with the same project manager.
        projectManager.SetBlockParameter(
            block.Id,
            "Operation",
            operation);

        MorphologyExecutor executor = new();

        return executor.Execute(
            input,
            block,
            projectManager);
    }
}
