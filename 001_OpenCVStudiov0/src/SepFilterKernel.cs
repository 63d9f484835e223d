namespace OpenCVStudio_v0;

/// <summary>
/// Identity is 0, so a zeroed value leaves the image unchanged.
/// </summary>
public enum SepFilterKernel
{
    Identity = 0,
    Blur = 1,
    Gaussian = 2,
    Edge = 3
}
