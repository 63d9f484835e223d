namespace OpenCVStudio_v0;

/// <summary>
/// Identity is 0, so a zeroed value leaves pixels unchanged.
/// </summary>
public enum LutMode
{
    Identity = 0,
    Invert = 1,
    Gamma = 2,
    Threshold = 3
}
