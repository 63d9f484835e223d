using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Adds a minimum-area rectangle for each contour to the context. The image is not changed.
    /// </summary>
    internal sealed class MinAreaRectExecutor
        : IPipelineBlockExecutor
    {
        public string BlockType =>
            "MinAreaRect";

        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            _ = block;
            _ = projectManager;

            // The contours must come from an earlier block in the chain, so this block cannot run
            // first.
            if (context.Contours == null)
            {
                throw new ApplicationException(
                    "Сначала необходимо выполнить " +
                    "блок IsolineFinder.");
            }

            // An empty contour list gives an empty, non-null array.
            RotatedRect[] rectangles =
                context.Contours.Points
                    .Select(contour =>
                        Cv2.MinAreaRect(contour))
                    .ToArray();

            context.MinAreaRects =
                new MinAreaRectData
                {
                    Rectangles = rectangles
                };
        }
    }
}
