/*
 * Contract for a block that works through the pipeline context and returns nothing.
 */
namespace OpenCVStudio_v0
{
    internal interface IPipelineBlockExecutor
    {
        string BlockType { get; }
        void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager);
    }
}
