/*
 * Builds convex hulls for the contours held in the pipeline context and replaces those contours
 * with the result. Execute checks the input and the block parameters, then selects either every
 * contour (index -1) or a single one. It fills one output slot per input contour with a copy of
 * that contour. Each selected contour whose area reaches the minimum has its slot replaced by its
 * hull. Only after every check and hull succeeds does it write the new ContourData (same count and
 * hierarchy) and a text summary back to the context. ReadInt32 and ReadDouble look up named block
 * parameters and fall back to a default when the value is absent or unparsable.
 */
using System.Text;
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

internal sealed partial class ConvexHullExecutor
    : IPipelineBlockExecutor
{

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        // A null Contours also fails this pattern test, so missing input and input of another type
        // both throw here.
        if (context.Contours is not ContourData inputContours)
        {
            throw new InvalidOperationException(
                $"Блок '{block.Name}' не получил массив контуров.");
        }

        if (inputContours.IsEmpty)
        {
            throw new InvalidOperationException(
                $"Блок '{block.Name}' получил пустой массив контуров.");
        }

        // A missing or non-integer parameter yields -1, which selects every contour.
        int contourIndex = ReadInt32(
            block,
            nameof(ConvexHullProperties.ContourIndex),
            -1);

        double minimumArea = ReadDouble(
            block,
            nameof(ConvexHullProperties.MinArea),
            0.0);

        // -1 is the only negative value accepted, because it means "all contours"; for example -2
        // throws here.
        if (contourIndex < -1)
        {
            throw new InvalidOperationException(
                $"Индекс контура не может быть отрицательным. " +
                $"Сейчас выбрано {contourIndex}.");
        }

        if (minimumArea < 0)
        {
            throw new InvalidOperationException(
                $"Минимальная площадь не может быть отрицательной. " +
                $"Сейчас выбрано {minimumArea}.");
        }

        int[] requestedContourIndexes;

        if (contourIndex == -1)
        {
            requestedContourIndexes =
                Enumerable
                    .Range(0, inputContours.Contours.Length)
                    .ToArray();
        }
        else
        {
            // With 3 input contours, index 2 is valid and index 3 throws.
            if (contourIndex >= inputContours.Contours.Length)
            {
                throw new InvalidOperationException(
                    $"Контур с индексом {contourIndex} не существует. " +
                    $"Доступно контуров: {inputContours.Contours.Length}.");
            }

            requestedContourIndexes = [contourIndex];
        }

        // The list ends up holding exactly one entry per input contour, so the loop below can
        // assign hulls[index] by position.
        var hulls =
            new List<Point[]?>(inputContours.Contours.Length);

        var summary =
            new StringBuilder();

        summary.AppendLine(
            "Выпуклые оболочки успешно вычислены.");

        summary.AppendLine();
        summary.AppendLine(
            $"Контуров на входе: {inputContours.Contours.Length}");

        summary.AppendLine(
            $"Минимальная площадь: " +
            $"{minimumArea.ToString(System.Globalization.CultureInfo.InvariantCulture)}");

        summary.AppendLine();

        int skippedContourCount = 0;

        // Предварительно копируем входные контуры.
        for (int index = 0;
             index < inputContours.Contours.Length;
             index++)
        {
            // Every slot starts as a clone of its input contour, so unselected contours pass
            // through unchanged and in their original order.
            hulls.Add(
                (Point[])inputContours.Contours[index]
                    .Clone());
        }

        foreach (int index in requestedContourIndexes)
        {
            // A fresh clone is taken, so a skipped contour stored below is its own array and does
            // not share one with the input.
            Point[] sourceContour =
                (Point[])inputContours.Contours[index]
                    .Clone();

            // Only selected contours are checked; an empty contour that is not selected passes
            // through as an empty array.
            if (sourceContour.Length == 0)
            {
                throw new InvalidOperationException(
                    $"Контур {index} не содержит точек. " +
                    $"Невозможно построить выпуклую оболочку.");
            }

            // The minimum defaults to 0, and the absolute area is never below 0, so with the
            // default no contour is skipped.
            double area =
                Math.Abs(Cv2.ContourArea(sourceContour));

            if (area < minimumArea)
            {
                hulls[index] = sourceContour;

                skippedContourCount++;

                summary.AppendLine(
                    $"Контур {index}: пропущен. " +
                    "Площадь меньше минимальной.");

                continue;
            }

            // clockwise: false asks OpenCV to return the hull points in counter-clockwise
            // orientation.
            Point[] hull =
                Cv2.ConvexHull(
                    sourceContour,
                    clockwise: false);

            if (hull.Length == 0)
            {
                throw new InvalidOperationException(
                    $"Контур {index} не содержит точек оболочки.");
            }

            // The hull replaces the copy at the same index, so output positions stay aligned with
            // the input and with the unchanged hierarchy.
            hulls[index] = hull;

            summary.AppendLine(
                $"Контур {index}: точек = {hull.Length}, " +
                $"площадь = {area:F1}");
        }

        summary.AppendLine();
        // hulls.Count always equals the input contour count, and it includes skipped and
        // unselected slots.
        summary.AppendLine(
            $"Количество созданных оболочек: " +
            $"{hulls.Count}");

        summary.AppendLine();

        summary.AppendLine(
            "Создано выпуклых оболочек: " +
            $"{hulls.Count}");

        summary.AppendLine();

        summary.AppendLine(
            "Каждый выходной контур содержит массив точек, " +
            "ограничивающий выпуклую оболочку.");

        summary.AppendLine();

        summary.AppendLine(
            "Выходной массив сохраняет количество входных контуров. " +
            "Исходные контуры передаются без изменений.");

        // This note is added only when at least one selected contour fell below the minimum area.
        if (skippedContourCount > 0)
        {
            summary.AppendLine();

            summary.AppendLine(
                "Положительные индексы обрабатываются отдельно. " +
                "Минимальная площадь применяется ко всем контурам.");
        }

        // Any null entry would become an empty array. The hierarchy is reused as is, which works
        // because the count and order of contours are preserved.
        context.Contours =
            new ContourData(
                hulls
                    .Select(contour => contour ?? [])
                    .ToArray(),
                inputContours.Hierarchy);

        context.ResultText = summary.ToString();
    }

    /// <summary>
    /// The first parameter with a matching name is used. If it is absent, TryParse receives null
    /// and returns false, which yields the default.
    /// </summary>
    private static int ReadInt32(
        ProjectBlock block,
        string key,
        int defaultValue)
    {
        string? text = block.Parameters.Find(
            parameter => parameter.Name == key)?.Value;

        return int.TryParse(text, out int value)
            ? value
            : defaultValue;
    }

    /// <summary>
    /// Commas are turned into dots and the text is parsed with the invariant culture, so "0,5" and
    /// "0.5" both give 0.5. A value like "1,000.5" becomes "1.000.5", which fails to parse and
    /// yields the default.
    /// </summary>
    private static double ReadDouble(
        ProjectBlock block,
        string key,
        double defaultValue)
    {
        string? text = block.Parameters.Find(
            parameter => parameter.Name == key)?.Value;

        if (string.IsNullOrWhiteSpace(text))
        {
            return defaultValue;
        }

        string normalized = text.Replace(',', '.');

        return double.TryParse(
            normalized,
            System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture,
            out double value)
            ? value
            : defaultValue;
    }
}
