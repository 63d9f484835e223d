/*
 * Holds the per-contour lengths produced by the arc-length block and derives summary figures from
 * them on demand. The array passed in is kept as is, not copied. Min, max and total are recomputed
 * by a fresh scan on every read, so they reflect any later change to that array.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Результат расчёта длин контуров. Значение в каждом индексе соответствует
/// контуру с таким же индексом, который рассчитал блок FindContours.
/// </summary>
public sealed class ArcLengthData
{
    public ArcLengthData(double[] lengths)
    {
        // A null array is rejected. An empty array is allowed and gives Count 0 and IsEmpty true.
        Lengths = lengths ?? throw new ArgumentNullException(nameof(lengths));
    }

    /// <summary>
    /// Длины контуров в пикселях. Порядок полностью совпадает с порядком
    /// исходных контуров.
    /// </summary>
    public double[] Lengths { get; }

    public int Count => Lengths.Length;

    public bool IsEmpty => Lengths.Length == 0;

    public double MinimumLength
    {
        get
        {
            // With no lengths the minimum is reported as 0 rather than throwing. MaximumLength
            // does the same, and TotalLength is 0 on empty through its loop.
            if (Lengths.Length == 0)
                return 0;

            // For lengths {3.5, 10, 1.2} the scan starts at 3.5 and ends with minimum 1.2; the
            // same data gives maximum 10 and total 14.7.
            var minimum = Lengths[0];

            for (var i = 1; i < Lengths.Length; i++)
            {
                if (Lengths[i] < minimum)
                    minimum = Lengths[i];
            }

            return minimum;
        }
    }

    public double MaximumLength
    {
        get
        {
            if (Lengths.Length == 0)
                return 0;

            var maximum = Lengths[0];

            for (var i = 1; i < Lengths.Length; i++)
            {
                if (Lengths[i] > maximum)
                    maximum = Lengths[i];
            }

            return maximum;
        }
    }

    public double TotalLength
    {
        get
        {
            var sum = 0.0;

            foreach (var length in Lengths)
                sum += length;

            return sum;
        }
    }

    public double GetLength(int contourIndex)
    {
        // Valid indexes run from 0 to Count - 1. Anything else throws ArgumentOutOfRangeException
        // carrying the bad index, instead of the array's own exception.
        if (contourIndex < 0 || contourIndex >= Lengths.Length)
        {
            throw new ArgumentOutOfRangeException(
                nameof(contourIndex),
                contourIndex,
                "Индекс контура находится вне допустимого диапазона.");
        }

        return Lengths[contourIndex];
    }
}
