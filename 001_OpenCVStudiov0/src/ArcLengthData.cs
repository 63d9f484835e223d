using System.Diagnostics.CodeAnalysis;

namespace OpenCVStudio_v0;

public sealed class ArcLengthData
{
    public double[] Lengths { get; }

    public int Count => Lengths.Length;
    public bool IsEmpty => Lengths.Length == 0;
    /// <summary>
    /// An empty set gives 0 for min, max and total, because Min and Max would throw on an empty
    /// array.
    /// </summary>
    public double MinimumLength => IsEmpty ? 0.0 : Lengths.Min();
    public double MaximumLength => IsEmpty ? 0.0 : Lengths.Max();
    public double TotalLength => IsEmpty ? 0.0 : Lengths.Sum();

    /// <summary>
    /// Возвращает длину контура по его индексу в последовательности.
    /// </summary>
    /// <param name="contourIndex">Индекс контура.</param>
    public double GetLength(int contourIndex)
    {
        // There is no range check: an index outside 0..Count-1 throws IndexOutOfRangeException.
        return Lengths[contourIndex];
    }
}
