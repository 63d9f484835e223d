using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Builds one convex hull per contour found earlier in the chain and stores them in the context for
/// later blocks.
/// </summary>
internal sealed class ConvexHullExecutor
    : IPipelineBlockExecutor
{
    public string BlockType =>
        "ConvexHull";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);

        // Hulls can only be built from contours, so a missing FindContours result stops the chain
        // with a message naming this block.
        if (context.Contours == null)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: нет контуров. " +
                "Добавьте FindContours перед ним.");
        }

        OpenCvSharp.Point[][] contours =
            context.Contours.Contours;

        OpenCvSharp.Point[][] hulls =
            new OpenCvSharp.Point[contours.Length][];

        for (int i = 0; i < contours.Length; i++)
        {
            OpenCvSharp.Point[] contour =
                contours[i];

            // An empty or null contour gets an empty hull, so hulls[i] always matches contours[i]
            // by index and the count stays equal.
            if (contour == null || contour.Length == 0)
            {
                hulls[i] =
                    Array.Empty<OpenCvSharp.Point>();
            }
            else
            {
                // With false the hull points come out in clockwise order.
                hulls[i] =
                    Cv2.ConvexHull(
                        contour,
                        false);
            }
        }

        context.ConvexHulls =
            new ConvexHullData(hulls);

        context.ResultText =
            $"Выпуклых оболочек: {hulls.Length}";
    }
}
