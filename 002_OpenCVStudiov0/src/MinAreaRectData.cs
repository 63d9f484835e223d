/*
 * Keeps one rotated rectangle per contour, indexed like the contour list it was computed from. It
 * gives checked access to each rectangle, its four corner points and its area.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class MinAreaRectData
{
    public MinAreaRectData(
        RotatedRect[] rectangles)
    {
        // Null throws; an empty array is accepted and makes IsEmpty true.
        Rectangles = rectangles ??
                     throw new ArgumentNullException(
                         nameof(rectangles));
    }

    /// <summary>
    /// The array is returned as stored, not copied.
    /// </summary>
    public RotatedRect[] Rectangles { get; }

    public int Count =>
        Rectangles.Length;

    public bool IsEmpty =>
        Rectangles.Length == 0;

    public RotatedRect GetRectangle(
        int contourIndex)
    {
        // Example: with Count 3, index 3 or -1 throws, and 0 to 2 are accepted.
        if (contourIndex < 0 ||
            contourIndex >= Rectangles.Length)
        {
            throw new ArgumentOutOfRangeException(
                nameof(contourIndex),
                contourIndex,
                "Индекс контура находится вне допустимого диапазона.");
        }

        return Rectangles[contourIndex];
    }

    public Point2f[] GetPoints(
        int contourIndex)
    {
        RotatedRect rectangle =
            GetRectangle(contourIndex);

        return rectangle.Points();
    }

    public double GetArea(
        int contourIndex)
    {
        RotatedRect rectangle =
            GetRectangle(contourIndex);

        // The area is width times height of the rotated size, so the angle does not affect it; a
        // zero placeholder rectangle gives 0.
        return rectangle.Size.Width *
               rectangle.Size.Height;
    }
}
