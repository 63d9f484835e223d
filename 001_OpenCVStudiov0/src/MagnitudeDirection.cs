namespace OpenCVStudio_v0;

/// <summary>
/// Both is 0, so the combined gradient is the default.
/// </summary>
public enum MagnitudeDirection
{
    Both = 0,
    X = 1,
    Y = 2
}
