using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Snapshot of one pipeline run. Dispose frees only Image, and the measurement data is kept.
    /// </summary>
    public sealed class PipelineExecutionResult
        : IDisposable
    {
        public ContourData? Contours
        {
            get;
        }

        public string ResultText
        {
            get;
        }

        public Mat? Image
        {
            get;
        }

        /// <summary>
        /// Null when no block ran.
        /// </summary>
        public Guid? LastExecutedBlockId
        {
            get;
        }

        public string?
            LastExecutedBlockName
        {
            get;
        }

        public ContourAreaData?
            ContourAreas
        {
            get;
        }

        public ArcLengthData?
            ArcLengths
        {
            get;
        }

        public BoundingRectData?
            BoundingRects
        {
            get;
        }

        public MinAreaRectData?
            MinAreaRects
        {
            get;
        }

        public FitEllipseData?
            FitEllipses
        {
            get;
        }

        public void Dispose()
        {
            Image?.Dispose();
        }
    }
}
