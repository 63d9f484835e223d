/*
 * Simplifies each contour stored in the PipelineContext by an earlier FindContours step, using
 * Cv2.ApproxPolyDP, and writes the simplified set back into the context. Execute reads the epsilon
 * mode, epsilon value and closed flag, clamps epsilon, and runs ApproximateContour on every
 * contour in order. CalculateEpsilon turns the setting into a pixel tolerance, either taken
 * directly or as a percentage of each contour's perimeter. Measurements derived from the old
 * contours are cleared, and ResultText reports the point counts before and after.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

internal sealed partial class ApproxPolyDPExecutor : IPipelineBlockExecutor
{
    public string BlockType => "ApproxPolyDP";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context, nameof(context));
        ArgumentNullException.ThrowIfNull(block, nameof(block));
        ArgumentNullException.ThrowIfNull(projectManager, nameof(projectManager));

        ValidateContext(context, block);

        ApproxPolyDPEpsilonMode epsilonMode = projectManager.GetBlockParameter(
            block.Id,
            "EpsilonMode",
            ApproxPolyDPEpsilonMode.PerimeterPercent);

        double epsilonValue = projectManager.GetBlockParameter(
            block.Id,
            "Epsilon",
            1.0);

        bool closed = projectManager.GetBlockParameter(
            block.Id,
            "Closed",
            true);

        // The same 0.001–100000 bounds as the property setter are applied to whatever value is
        // stored, so a stored 0 becomes 0.001.
        epsilonValue = Math.Clamp(
            epsilonValue,
            0.001,
            100000.0);

        // ValidateContext has already thrown if Contours is null, which is what the null-forgiving
        // operator relies on.
        ContourData source = context.Contours!;

        // One output slot per input contour, in the same order, so indices still line up with the
        // hierarchy that is carried over.
        Point[][] approximatedContours = new Point[source.Count][];

        int originalPointCount = 0;
        int approximatedPointCount = 0;

        for (int contourIndex = 0; contourIndex < source.Count; contourIndex++)
        {
            Point[] sourceContour = source.Contours[contourIndex];

            // A null contour adds zero to the count and comes back from ApproximateContour as an
            // empty array.
            originalPointCount += sourceContour?.Length ?? 0;

            Point[] approximatedContour = ApproximateContour(
                sourceContour!,
                epsilonMode,
                epsilonValue,
                closed);

            approximatedContours[contourIndex] = approximatedContour;

            approximatedPointCount += approximatedContour.Length;
        }

        // The hierarchy is passed through unchanged alongside the new point arrays.
        context.Contours = new ContourData(
            approximatedContours,
            source.Hierarchy);

        // Areas, lengths and rectangles were computed from the old points, so they are dropped
        // rather than left stale.
        context.ContourAreas = null;
        context.ArcLengths = null;
        context.BoundingRects = null;
        context.MinAreaRects = null;

        // For example, 3 contours with 400 points in total that end with 36 points report 364
        // removed.
        int removedPoints = originalPointCount - approximatedPointCount;

        context.ResultText =
            $"Аппроксимация контуров: контуров {source.Count}; " +
            $"точек было {originalPointCount}; стало {approximatedPointCount}; удалено {removedPoints}.";
    }

    private static Point[] ApproximateContour(
        Point[] sourceContour,
        ApproxPolyDPEpsilonMode epsilonMode,
        double epsilonValue,
        bool closed)
    {
        // Null or empty contours yield an empty array, and a single point is returned as a
        // one-element copy, so neither reaches OpenCV.
        if (sourceContour == null || sourceContour.Length == 0)
        {
            return Array.Empty<Point>();
        }

        if (sourceContour.Length == 1)
        {
            return new[]
            {
                sourceContour[0]
            };
        }

        double epsilon = CalculateEpsilon(
            sourceContour,
            epsilonMode,
            epsilonValue,
            closed);

        Point[] approximated = Cv2.ApproxPolyDP(
            sourceContour,
            epsilon,
            closed);

        // If the wrapper returns null, an empty array is used instead, so the caller can always
        // read Length.
        return approximated ?? Array.Empty<Point>();
    }

    private static double CalculateEpsilon(
        Point[] contour,
        ApproxPolyDPEpsilonMode epsilonMode,
        double epsilonValue,
        bool closed)
    {
        return epsilonMode switch
        {
            ApproxPolyDPEpsilonMode.Pixels =>
                epsilonValue,

            ApproxPolyDPEpsilonMode.PerimeterPercent =>
                CalculatePerimeterEpsilon(
                    contour,
                    epsilonValue,
                    closed),

            _ => throw new ArgumentOutOfRangeException(
                nameof(epsilonMode),
                epsilonMode,
                "Неизвестный режим расчёта Epsilon.")
        };
    }

    /// <summary>
    /// Expresses the tolerance as a share of the perimeter. A closed 10x10 square has perimeter 40,
    /// so 1% gives 0.4 pixels; the result is at least 0.001.
    /// </summary>
    private static double CalculatePerimeterEpsilon(
        Point[] contour,
        double percentage,
        bool closed)
    {
        double perimeter = Cv2.ArcLength(
            contour,
            closed);

        double epsilon = perimeter * percentage / 100.0;

        return Math.Max(epsilon, 0.001);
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
}
