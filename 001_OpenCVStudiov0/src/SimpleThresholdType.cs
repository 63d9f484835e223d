namespace OpenCVStudio_v0;

/// <summary>
/// Otsu and Triangle pick the threshold automatically.
/// </summary>
public enum SimpleThresholdType
{
    Binary = 0,
    BinaryInv = 1,
    Trunc = 2,
    ToZero = 3,
    ToZeroInv = 4,
    Otsu = 5,
    Triangle = 6
}
