using System;

namespace OpenCVStudio_v0;

/// <summary>
/// Per-contour areas, where index i matches contour i in the ContourData they were computed from.
/// Areas are indexed like the input contours. On empty input the minimum and maximum return 0,
/// where LINQ Min and Max would throw. Signed areas can cancel each other out in TotalArea.
/// </summary>
public sealed partial class ContourAreaData
{
    public ContourAreaData(double[] areas)
    {
        Areas = areas ?? throw new ArgumentNullException(nameof(areas));
    }

    public double[] Areas { get; }

    public int Count => Areas.Length;

    public bool IsEmpty => Areas.Length == 0;

    /// <summary>
    /// Returns 0 for an empty set rather than throwing, so the summary text can always be built.
    /// </summary>
    public double MinimumArea
    {
        get
        {
            if (Areas.Length == 0)
                return 0.0;

            double value = Areas[0];

            for (int index = 1; index < Areas.Length; index++)
            {
                if (Areas[index] < value)
                    value = Areas[index];
            }

            return value;
        }
    }

    public double MaximumArea
    {
        get
        {
            if (Areas.Length == 0)
                return 0.0;

            double value = Areas[0];

            for (int index = 1; index < Areas.Length; index++)
            {
                if (Areas[index] > value)
                    value = Areas[index];
            }

            return value;
        }
    }

    /// <summary>
    /// With oriented areas the signs can cancel. For example, 50 and -50 give a total of 0.
    /// </summary>
    public double TotalArea
    {
        get
        {
            double value = 0.0;

            foreach (double area in Areas)
                value += area;

            return value;
        }
    }

    /// <summary>
    /// The index must be in [0, Count). Anything else throws instead of returning 0.
    /// </summary>
    public double GetArea(int contourIndex)
    {
        if (contourIndex < 0 || contourIndex >= Areas.Length)
            throw new ArgumentOutOfRangeException(
                nameof(contourIndex),
                contourIndex,
                "Индекс контура находится вне допустимого диапазона.");

        return Areas[contourIndex];
    }
}
