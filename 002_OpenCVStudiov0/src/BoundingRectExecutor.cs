/*
 * Turns the contours left in the pipeline context by an earlier FindContours block into
 * axis-aligned bounding rectangles. The rectangles are stored back in the context for later
 * blocks, and the context's result text is replaced with a one-line summary. No block parameters
 * are read.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

internal sealed partial class BoundingRectExecutor : IPipelineBlockExecutor
{
    // Вычисляет обычные прямоугольники, параллельные осям, для каждого контура.

    public string BlockType => "BoundingRect";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateContext(
            context,
            block);

        // The null-forgiving operator relies on ValidateContext having already thrown when
        // Contours is null.
        ContourData contours = context.Contours!;
        Rect[] rectangles = new Rect[contours.Count];

        for (int i = 0; i < contours.Count; i++)
        {
            Point[] contour = contours.Contours[i];

            if (contour is null ||
                contour.Length == 0)
            {
                // A null or empty contour still gets a slot holding an all-zero rectangle, so
                // index i in the result always matches contour i.
                rectangles[i] = default;
                continue;
            }

            rectangles[i] =
                Cv2.BoundingRect(contour);
        }

        BoundingRectData boundingRectData =
            new(rectangles);

        context.BoundingRects = boundingRectData;

        context.ResultText =
            CreateResultText(boundingRectData);
    }

    private static void ValidateContext(
        PipelineContext context,
        ProjectBlock block)
    {
        if (context.Contours is null)
        {
            throw new InvalidOperationException(
                $"Перед блоком «{block.Name}» должен быть выполнен блок FindContours.");
        }
    }

    private static string CreateResultText(
        BoundingRectData boundingRectData)
    {
        if (boundingRectData.IsEmpty)
        {
            return "BoundingRect: контуры отсутствуют.";
        }

        int largestRectangleIndex =
            boundingRectData.GetLargestRectangleIndex();

        Rect largestRectangle =
            boundingRectData.GetLargestRectangle();

        // Example: with three rectangles where the second is largest at 40×25, the text reports 3
        // rectangles, largest №1 (zero-based) and a frame area of 1000 px².
        long largestRectangleArea =
            (long)largestRectangle.Width *
            largestRectangle.Height;

        return
            $"BoundingRect: " +
            $"прямоугольников {boundingRectData.Count}; " +
            $"наибольший №{largestRectangleIndex}; " +
            $"X={largestRectangle.X}, " +
            $"Y={largestRectangle.Y}, " +
            $"размер {largestRectangle.Width}×{largestRectangle.Height}; " +
            $"площадь рамки {largestRectangleArea} px².";
    }
}
