namespace OpenCVStudio_v0;

/// <summary>
/// Both is 2 here, while MagnitudeDirection uses 0 for Both.
/// </summary>
public enum SobelDirection
{
    X = 0,
    Y = 1,
    Both = 2
}
