/*
 * Computes one rotated rectangle per contour from the contour list that an earlier block left on
 * the context. The rectangles are stored in contour order as MinAreaRectData on
 * context.MinAreaRects, and a summary of the largest one goes to ResultText. A null or empty
 * contour gets a zero rectangle instead of a library call, so rectangle i still belongs to contour
 * i. The image in the context is neither read nor changed.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

/// <summary>
/// Needs contours from an earlier FindContours block. Stores one rotated rectangle per contour in
/// the context.
/// Adds a minimum-area rectangle for each contour to the context. The image is not changed.
/// </summary>
internal sealed partial class MinAreaRectExecutor : IPipelineBlockExecutor
{
    public string BlockType => "MinAreaRect";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // ValidateContext throws when Contours is null, which is what makes the null-forgiving
        // access on the next statement hold.
        ValidateContext(context, block);

        ContourData contours =
            context.Contours!;

        // One slot per contour; with zero contours the array is empty and the summary reports that
        // nothing was calculated.
        RotatedRect[] rectangles =
            new RotatedRect[contours.Count];

        for (int index = 0; index < contours.Count; index++)
        {
            Point[] contour =
                contours.Contours[index];

            rectangles[index] =
                CalculateRectangle(contour);
        }

        MinAreaRectData data =
            new(rectangles);

        context.MinAreaRects =
            data;

        context.ResultText =
            CreateResultText(data);
    }

    private static RotatedRect CalculateRectangle(
        Point[] contour)
    {
        // Placeholder with center (0, 0), size 0 × 0 and angle 0; it counts in data.Count and has
        // area 0.
        if (contour == null || contour.Length == 0)
        {
            return new RotatedRect(
                new Point2f(0.0f, 0.0f),
                new Size2f(0.0f, 0.0f),
                0.0f);
        }

        return Cv2.MinAreaRect(contour);
    }

    private static void ValidateContext(
        PipelineContext context,
        ProjectBlock block)
    {
        if (context.Contours == null)
        {
            throw new InvalidOperationException(
                $"Перед блоком «{block.Name}» должен быть выполнен блок FindContours.");
        }
    }

    private static string CreateResultText(
        MinAreaRectData data)
    {
        if (data.IsEmpty)
        {
            return
                "Контуры отсутствуют. Повёрнутые прямоугольники не рассчитаны.";
        }

        // A linear scan that starts from contour 0 and keeps the rectangle with the largest width
        // × height.
        RotatedRect largest =
            data.Rectangles[0];

        double largestArea =
            largest.Size.Width * largest.Size.Height;

        int largestIndex =
            0;

        for (int index = 1;
             index < data.Rectangles.Length;
             index++)
        {
            RotatedRect rectangle =
                data.Rectangles[index];

            double area =
                rectangle.Size.Width *
                rectangle.Size.Height;

            // Using <= keeps the earlier rectangle on ties: areas 4, 9, 9 report contour 1.
            if (area <= largestArea)
            {
                continue;
            }

            largestArea =
                area;

            largest =
                rectangle;

            largestIndex =
                index;
        }

        // Values are formatted with two decimals in the current culture; the count includes any
        // placeholder rectangles.
        return
            $"Рассчитано прямоугольников: {data.Count}; " +
            $"крупнейший: контур {largestIndex}; " +
            $"центр X={largest.Center.X:F2}, Y={largest.Center.Y:F2}; " +
            $"размер {largest.Size.Width:F2} × {largest.Size.Height:F2}; " +
            $"угол {largest.Angle:F2}°.";
    }
}
