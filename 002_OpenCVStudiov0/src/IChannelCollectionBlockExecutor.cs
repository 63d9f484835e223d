/*
 * Contract for a block that writes its results into a shared pipeline context.
 */
namespace OpenCVStudio_v0
{
    internal interface IChannelCollectionBlockExecutor
    {
        string BlockType { get; }
        void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager);
    }
}
