using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class BoundingRectData
{
    public Rect[] Rectangles { get; }

    /// <summary>
    /// The array stays in step with the contour indices, so entry i belongs to contour i.
    /// </summary>
    public int Count => Rectangles.Length;

    public bool IsEmpty => Rectangles.Length == 0;

    /// <summary>
    /// Возвращает описанный прямоугольник по индексу контура.
    /// </summary>
    /// <param name="contourIndex">Zero-based индекс конкретного контура.</param>
    public Rect GetRectangle(int contourIndex)
    {
        return Rectangles[contourIndex];
    }

    /// <summary>
    /// Возвращает прямоугольник с наибольшей площадью.
    /// Если массив пуст, возвращается default(Rect).
    /// </summary>
    public Rect GetLargestRectangle()
    {
        var index = GetLargestRectangleIndex();
        return index >= 0 ? Rectangles[index] : default;
    }

    /// <summary>
    /// Возвращает индекс прямоугольника с наибольшей площадью.
    /// Если массив пуст, возвращается -1.
    /// </summary>
    public int GetLargestRectangleIndex()
    {
        if (IsEmpty)
            return -1;

        var largestIndex = 0;
        // Starting from MinValue means even a zero-area rectangle is selected when it is the only
        // one.
        long largestArea = long.MinValue;

        for (var index = 0; index < Rectangles.Length; index++)
        {
            var rectangle = Rectangles[index];
            // The area is computed in long, so large widths and heights cannot overflow int.
            var area = (long)rectangle.Width * rectangle.Height;

            // Strictly greater replaces the current best, so on equal areas the first rectangle
            // wins.
            if (area <= largestArea)
                continue;

            largestArea = area;
            largestIndex = index;
        }

        return largestIndex;
    }
}
