/*
 * Fits an ellipse to each contour left in the pipeline context by an earlier contour step, stores
 * the per-contour results back in the context and writes a one-line summary. Execute checks its
 * arguments and requires context.Contours. It then maps every contour through CalculateEllipse
 * into an array of the same length and builds the text from the finished FitEllipseData.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

/// <summary>
/// Выполняет расчёт эллипсов по предварительно найденным контурам.
/// </summary>
internal sealed class FitEllipseExecutor : IPipelineBlockExecutor
{
    public string BlockType => "FitEllipse";

    public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateContext(context, block);

        ContourData contourData = context.Contours!;
        // Sized to the contour count so that a contour too short to fit leaves a null at its own
        // index rather than shifting later results.
        var ellipses = new RotatedRect?[contourData.Count];

        for (int index = 0; index < contourData.Count; index++)
        {
            Point[] contour = contourData.Contours[index];
            ellipses[index] = CalculateEllipse(contour);
        }

        var fitEllipseData = new FitEllipseData(ellipses);
        context.FitEllipses = fitEllipseData;
        context.ResultText = CreateResultText(fitEllipseData);
    }

    private static RotatedRect? CalculateEllipse(Point[] contour)
    {
        // Cv2.FitEllipse needs at least five points, so shorter or null contours yield null
        // instead of an exception.
        if (contour == null || contour.Length < 5)
        {
            return null;
        }

        return Cv2.FitEllipse(contour);
    }

    private static void ValidateContext(PipelineContext context, ProjectBlock block)
    {
        if (context.Contours == null)
        {
            throw new InvalidOperationException(
                $"Перед блоком «{block.Name}» должен быть выполнен блок FindContours.");
        }
    }

    private static string CreateResultText(FitEllipseData data)
    {
        if (data.Count == 0)
        {
            return "Контуры отсутствуют. Эллипсы не рассчитаны.";
        }

        if (data.ValidCount == 0)
        {
            return
                $"Получено контуров: {data.Count}. Эллипсы не рассчитаны: каждый контур содержит меньше 5 точек.";
        }

        // The index starts at -1 so the first valid ellipse is always taken, even one of zero
        // area; afterwards only a strictly larger area replaces it, so ties keep the lowest index.
        int largestIndex = -1;
        RotatedRect largest = default;
        double largestArea = 0.0;

        for (int index = 0; index < data.Ellipses.Length; index++)
        {
            RotatedRect? item = data.Ellipses[index];
            if (!item.HasValue)
            {
                continue;
            }

            RotatedRect ellipse = item.Value;
            // Width and height are full axis lengths, so the area is π times the two semi-axes: a
            // 10 × 20 ellipse gives π·200/4 ≈ 157.08.
            double area = Math.PI * ellipse.Size.Width * ellipse.Size.Height / 4.0;

            if (largestIndex < 0 || area > largestArea)
            {
                largestIndex = index;
                largest = ellipse;
                largestArea = area;
            }
        }

        return
            $"Рассчитано эллипсов: {data.ValidCount} из {data.Count}; " +
            $"крупнейший: контур {largestIndex}; центр X={largest.Center.X:F2}, Y={largest.Center.Y:F2}; " +
            $"оси {largest.Size.Width:F2} × {largest.Size.Height:F2}; " +
            $"угол {largest.Angle:F2}°.";
    }
}
