/*
 * Holds one nullable ellipse per contour, in contour order, so index i here matches contour i;
 * counts and lookups are computed from that array on each call.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Эллипсы, рассчитанные для контуров текущего конвейера.
/// Элемент равен <c>null</c>, если для соответствующего контура эллипс не рассчитан.
/// </summary>
public sealed class FitEllipseData
{
    public FitEllipseData(RotatedRect?[] ellipses)
    {
        Ellipses = ellipses ?? throw new ArgumentNullException(nameof(ellipses));
    }

    public RotatedRect?[] Ellipses { get; }

    public int Count => Ellipses.Length;

    /// <summary>
    /// Walks the whole array on every read; with ellipses {e, null, e}, Count is 3 and ValidCount
    /// is 2.
    /// </summary>
    public int ValidCount
    {
        get
        {
            int result = 0;
            foreach (RotatedRect? item in Ellipses)
            {
                if (item.HasValue)
                {
                    result++;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// True when no contour received an ellipse, even if Count is above zero.
    /// </summary>
    public bool IsEmpty => ValidCount == 0;

    public RotatedRect? GetEllipse(int contourIndex)
    {
        if (contourIndex < 0 || contourIndex >= Ellipses.Length)
        {
            throw new ArgumentOutOfRangeException(nameof(contourIndex), contourIndex, "Индекс контура находится вне допустимого диапазона.");
        }

        return Ellipses[contourIndex];
    }
}
