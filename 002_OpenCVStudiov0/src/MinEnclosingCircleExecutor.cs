/*
 * Reads the contour list from the context and throws if no earlier block set it. It fills a circle
 * array of the same length: each contour gets the result of Cv2.MinEnclosingCircle, and a null or
 * empty contour gets a zero circle so indexes stay aligned. The array is wrapped in
 * MinEnclosingCircleData on context.MinEnclosingCircles, and ResultText reports its length.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

/// <summary>
/// Needs contours from FindContours. Computes one enclosing circle per contour, keeping index
/// order.
/// Computes the minimum enclosing circle of each contour and stores the list on the context.
/// The image is untouched.
/// </summary>
internal sealed partial class MinEnclosingCircleExecutor : IPipelineBlockExecutor
{
    public string BlockType => "MinEnclosingCircle";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (context.Contours == null)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: отсутствуют контуры. " +
                "Перед ним должен выполняться FindContours.");
        }

        ContourData contours =
            context.Contours;

        Point[][] contourArray =
            contours.Contours;

        EnclosingCircle[] circles =
            new EnclosingCircle[contourArray.Length];

        for (int index = 0;
             index < contourArray.Length;
             index++)
        {
            Point[] contour =
                contourArray[index];

            // Cv2.MinEnclosingCircle is not called for these; the slot gets center (0, 0) and
            // radius 0 instead of being skipped, so circle i still matches contour i.
            if (contour == null || contour.Length == 0)
            {
                circles[index] =
                    new EnclosingCircle(
                        new Point2f(0.0f, 0.0f),
                        0.0f);

                continue;
            }

            Cv2.MinEnclosingCircle(
                contour,
                out Point2f center,
                out float radius);

            circles[index] =
                new EnclosingCircle(
                    center,
                    radius);
        }

        context.MinEnclosingCircles =
            new MinEnclosingCircleData(circles);

        // The count includes the zero placeholder circles, so it equals the number of contours.
        context.ResultText =
            $"Рассчитано описанных окружностей: {circles.Length}";
    }
}
