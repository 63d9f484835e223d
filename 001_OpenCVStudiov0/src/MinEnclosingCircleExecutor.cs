using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes the minimum enclosing circle of each contour and stores the list on the context.
    /// The image is untouched.
    /// </summary>
    internal sealed class MinEnclosingCircleExecutor
        : IPipelineBlockExecutor
    {
        public string BlockType =>
            "MinEnclosingCircle";

        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            _ = block;
            _ = projectManager;

            // This block needs contours from an earlier block, and without them it throws.
            if (context.Contours == null)
            {
                throw new ApplicationException(
                    "Сначала выполните FindContoursBlock.");
            }

            EnclosingCircle[] circles =
                context.Contours.Points
                    .Select(contour =>
                    {
                        // Only the center and radius are kept. Each circle is indexed by its
                        // contour's position.
                        Cv2.MinEnclosingCircle(
                            contour,
                            out Point2f center,
                            out float radius);

                        return new EnclosingCircle(
                            center,
                            radius);
                    })
                    .ToArray();

            context.MinEnclosingCircles =
                new MinEnclosingCircleData
                {
                    Circles = circles
                };
        }
    }
}
