/*
 * Drops contours that fall outside area, bounding-size and perimeter limits. The limits are read
 * and normalized once, each contour in the context is tested in order, and the survivors replace
 * PipelineContext.Contours. Because the list has changed, the hierarchy is emptied and the results
 * computed from the previous contours are cleared. ResultText then reports the counts before and
 * after.
 */
using System.Collections.Generic;

using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

internal sealed partial class ContourFilterExecutor : IPipelineBlockExecutor
{
    public string BlockType => "ContourFilter";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateContext(context, block);

        FilterParameters parameters = ReadParameters(
            block,
            projectManager);

        ContourData sourceContours = context.Contours!;
        int sourceCount = sourceContours.Count;

        // Capacity is the source count, the most that can be kept.
        var filteredContours =
            new List<Point[]>(sourceCount);

        for (int index = 0; index < sourceCount; index++)
        {
            Point[] contour =
                sourceContours.Contours[index];

            if (!IsContourAccepted(
                contour,
                parameters))
            {
                continue;
            }

            filteredContours.Add(contour);
        }

        // Hierarchy indices point into the old list, so an empty hierarchy is stored rather than
        // one that no longer lines up.
        context.Contours =
            new ContourData(
                filteredContours.ToArray(),
                Array.Empty<HierarchyIndex>());

        // Старые расчётные данные относятся к предыдущему набору
        // контуров и потому больше не соответствуют текущему pipeline.
        context.ContourAreas = null;
        context.ArcLengths = null;
        context.BoundingRects = null;
        context.MinAreaRects = null;

        int keptCount = filteredContours.Count;
        // For example, 12 source contours with 9 kept reports 3 removed.
        int removedCount = sourceCount - keptCount;

        context.ResultText =
            $"Фильтр контуров: было {sourceCount}; " +
            $"оставлено {keptCount}; " +
            $"удалено {removedCount}.";
    }

    private static void ValidateContext(
        PipelineContext context,
        ProjectBlock block)
    {
        if (context.Contours == null)
        {
            throw new InvalidOperationException(
                "Перед блоком «" + block.Name +
                "» должен быть выполнен блок FindContours.");
        }
    }

    private static FilterParameters ReadParameters(
        ProjectBlock block,
        ProjectManager projectManager)
    {
        double minimumArea =
            projectManager.GetBlockParameter(
                block.Id,
                "MinimumArea",
                100.0);

        double maximumArea =
            projectManager.GetBlockParameter(
                block.Id,
                "MaximumArea",
                1000000.0);

        int minimumWidth =
            projectManager.GetBlockParameter(
                block.Id,
                "MinimumWidth",
                5);

        int maximumWidth =
            projectManager.GetBlockParameter(
                block.Id,
                "MaximumWidth",
                100000);

        int minimumHeight =
            projectManager.GetBlockParameter(
                block.Id,
                "MinimumHeight",
                5);

        int maximumHeight =
            projectManager.GetBlockParameter(
                block.Id,
                "MaximumHeight",
                100000);

        double minimumPerimeter =
            projectManager.GetBlockParameter(
                block.Id,
                "MinimumPerimeter",
                0.0);

        double maximumPerimeter =
            projectManager.GetBlockParameter(
                block.Id,
                "MaximumPerimeter",
                1000000.0);

        // Minimums are clamped to zero and each maximum is raised to at least its minimum, the
        // same rules the property setters apply, because stored values can be any number the
        // project holds. MinimumArea 50 with MaximumArea 10 becomes 50 and 50, so only an area of
        // exactly 50 passes.
        minimumArea = Math.Max(0.0, minimumArea);
        maximumArea = Math.Max(minimumArea, maximumArea);

        minimumWidth = Math.Max(0, minimumWidth);
        maximumWidth = Math.Max(minimumWidth, maximumWidth);

        minimumHeight = Math.Max(0, minimumHeight);
        maximumHeight = Math.Max(minimumHeight, maximumHeight);

        minimumPerimeter = Math.Max(0.0, minimumPerimeter);
        maximumPerimeter =
            Math.Max(minimumPerimeter, maximumPerimeter);

        return new FilterParameters(
            minimumArea,
            maximumArea,
            minimumWidth,
            maximumWidth,
            minimumHeight,
            maximumHeight,
            minimumPerimeter,
            maximumPerimeter);
    }

    private static bool IsContourAccepted(
        Point[] contour,
        FilterParameters parameters)
    {
        // Null and empty contours are always rejected, even when every minimum is 0.
        if (contour == null || contour.Length == 0)
        {
            return false;
        }

        // Fewer than three points encloses no area, so the area is 0 without calling OpenCV; with
        // the default MinimumArea of 100 such contours are dropped here.
        double area = contour.Length >= 3
            ? Math.Abs(Cv2.ContourArea(contour, false))
            : 0.0;

        // All bounds are inclusive: a value equal to a limit passes.
        if (area < parameters.MinimumArea ||
            area > parameters.MaximumArea)
        {
            return false;
        }

        // The bounding rectangle is computed only for contours that passed the area test, and the
        // perimeter only for those that also passed the size tests.
        Rect boundingRect = Cv2.BoundingRect(contour);

        if (boundingRect.Width < parameters.MinimumWidth ||
            boundingRect.Width > parameters.MaximumWidth)
        {
            return false;
        }

        if (boundingRect.Height < parameters.MinimumHeight ||
            boundingRect.Height > parameters.MaximumHeight)
        {
            return false;
        }

        // ArcLength treats the contour as a closed curve, so the segment from the last point back
        // to the first is counted; a single point gives 0.
        double perimeter = contour.Length >= 2
            ? Cv2.ArcLength(contour, true)
            : 0.0;

        if (perimeter < parameters.MinimumPerimeter ||
            perimeter > parameters.MaximumPerimeter)
        {
            return false;
        }

        return true;
    }
}
