namespace OpenCVStudio_v0;

/// <summary>
/// Executor for blocks that work on channel collections inside the pipeline context.
/// </summary>
internal interface IChannelCollectionBlockExecutor
{
    string BlockType { get; }

    void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager);
}
