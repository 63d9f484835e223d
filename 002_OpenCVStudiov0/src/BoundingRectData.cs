/*
 * Holds one axis-aligned rectangle per contour, index-aligned with the contour list, and answers
 * index lookups and largest-by-area queries. The array is stored as passed, without a copy.
 */
using OpenCvSharp;
using System;

namespace OpenCVStudio_v0;

/// <summary>
/// Ограничивающие прямоугольники, вычисленные для каждого найденного контура.
/// </summary>
public sealed class BoundingRectData
{
    public BoundingRectData(Rect[] rectangles)
    {
        Rectangles = rectangles
            ?? throw new ArgumentNullException(nameof(rectangles));
    }

    public Rect[] Rectangles { get; }

    public int Count => Rectangles.Length;

    public bool IsEmpty => Rectangles.Length == 0;

    public Rect GetRectangle(int contourIndex)
    {
        if (contourIndex < 0 || contourIndex >= Rectangles.Length)
        {
            throw new ArgumentOutOfRangeException(
                nameof(contourIndex),
                contourIndex,
                "Индекс контура находится вне допустимого диапазона.");
        }

        return Rectangles[contourIndex];
    }

    public Rect GetLargestRectangle()
    {
        if (Rectangles.Length == 0)
        {
            // An empty set yields an all-zero Rect, whereas the index method returns -1 for the
            // same case; check IsEmpty first to tell them apart.
            return default;
        }

        Rect largest = Rectangles[0];
        long largestArea = GetRectangleArea(largest);

        for (int i = 1; i < Rectangles.Length; i++)
        {
            Rect current = Rectangles[i];
            long currentArea = GetRectangleArea(current);

            // Strict greater-than keeps the first of several equal-area rectangles.
            // GetLargestRectangleIndex uses the same tie rule, so the two methods always refer to
            // the same rectangle.
            if (currentArea > largestArea)
            {
                largest = current;
                largestArea = currentArea;
            }
        }

        return largest;
    }

    public int GetLargestRectangleIndex()
    {
        if (Rectangles.Length == 0)
        {
            return -1;
        }

        int index = 0;
        long largestArea = GetRectangleArea(Rectangles[0]);

        for (int i = 1; i < Rectangles.Length; i++)
        {
            long currentArea = GetRectangleArea(Rectangles[i]);

            if (currentArea > largestArea)
            {
                index = i;
                largestArea = currentArea;
            }
        }

        return index;
    }

    private static long GetRectangleArea(Rect rectangle)
    {
        // Both values are widened to long before multiplying so large rectangles do not overflow:
        // 50000×50000 is 2.5 billion, above int.MaxValue.
        return (long)rectangle.Width * rectangle.Height;
    }
}
