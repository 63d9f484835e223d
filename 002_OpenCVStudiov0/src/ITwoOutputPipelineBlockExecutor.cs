/*
 * Same member shape as the pipeline contract; results go into the context.
 */
namespace OpenCVStudio_v0
{
    internal interface ITwoOutputPipelineBlockExecutor
    {
        string BlockType { get; }
        void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager);
    }
}
