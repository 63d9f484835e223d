namespace OpenCVStudio_v0;

/// <summary>
/// Executor that works on the whole pipeline context instead of returning one image.
/// </summary>
internal interface IPipelineBlockExecutor
{
    string BlockType { get; }

    void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager);
}
