namespace OpenCVStudio_v0;

/// <summary>
/// Has the same shape as IPipelineBlockExecutor; implementing this one instead marks an executor as
/// producing two outputs.
/// </summary>
internal interface ITwoOutputPipelineBlockExecutor
{
    string BlockType { get; }

    void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager);
}
