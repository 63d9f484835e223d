namespace OpenCVStudio_v0;

/// <summary>
/// MinMax is 0 and therefore the default value.
/// </summary>
public enum NormalizeMode
{
    MinMax = 0,
    L1 = 1,
    L2 = 2
}
