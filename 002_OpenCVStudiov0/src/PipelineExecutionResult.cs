/*
 * Carries the outcome of one pipeline run: the output Mat, the analysis results and text the run
 * left behind, and the id and name of the last block that ran. The object owns the image only, and
 * Dispose releases that Mat; the analysis data objects are held by reference and are not disposed
 * here.
 */
using System;

using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Итог выполнения pipeline.
    ///
    /// Объект владеет выходным изображением и освобождает его в Dispose().
    /// </summary>
    public sealed class PipelineExecutionResult : IDisposable
    {
        /// <summary>
        /// Guards Dispose so that a second call does not dispose the image again.
        /// </summary>
        private bool disposed;

        public ContourData? Contours { get; }
        public string ResultText { get; }

        public Mat Image { get; }

        public Guid? LastExecutedBlockId { get; }

        public string LastExecutedBlockName { get; }

        public ContourAreaData? ContourAreas { get; }
        public ArcLengthData? ArcLengths { get; }
        public BoundingRectData? BoundingRects { get; }
        public MinAreaRectData? MinAreaRects { get; }
        public FitEllipseData? FitEllipses { get; }

        public PipelineExecutionResult(
            Mat image,
            Guid? lastExecutedBlockId,
            string lastExecutedBlockName,
            ContourData? contours,
            ContourAreaData? contourAreas,
            ArcLengthData? arcLengths,
            BoundingRectData? boundingRects,
            MinAreaRectData? minAreaRects,
            FitEllipseData? fitEllipses,
            string resultText)
        {
            // A null image is rejected before the Empty check can call into it, and an empty Mat
            // is rejected next, so a constructed result always holds a non-empty image.
            Image = image ?? throw new ArgumentNullException(paramName: nameof(image));

            if (image.Empty())
            {
                throw new ArgumentException("Результирующее изображение пустое.", nameof(image));
            }

            LastExecutedBlockId = lastExecutedBlockId;

            // Null name and text become empty strings, so readers of these properties need not
            // check for null.
            LastExecutedBlockName = lastExecutedBlockName ?? string.Empty;

            Contours = contours;

            ContourAreas = contourAreas;

            ArcLengths = arcLengths;

            BoundingRects = boundingRects;

            MinAreaRects = minAreaRects;

            FitEllipses = fitEllipses;

            ResultText = resultText ?? string.Empty;
        }

        public void Dispose()
        {
            if (disposed)
                return;

            disposed = true;

            Image.Dispose();

            GC.SuppressFinalize(this);
        }
    }
}
