using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PipelineExecutor
    {
        /// <summary>
        /// Runs every block in order.
        /// </summary>
        public PipelineExecutionResult ExecuteAll()
            => Execute(stopAfterBlockId: null);

        /// <summary>
        /// Stops after the given block, so its output is what the result holds.
        /// </summary>
        public PipelineExecutionResult
            ExecuteToBlock(
                Guid blockId)
            => Execute(
                stopAfterBlockId: blockId);
    }
}
