using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Result of a registration-style step: the matrix plus the score and decomposed parameters derived
/// from it. All setters are private, so values are fixed inside this class.
/// </summary>
public sealed class TransformMatrixData
{
    public Mat Matrix { get; private set; } = new();

    public double Score { get; private set; }

    public double ShiftX { get; private set; }

    public double ShiftY { get; private set; }

    public double Angle { get; private set; }

    public double Scale { get; private set; }
}
