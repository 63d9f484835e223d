namespace OpenCVStudio_v0;

/// <summary>
/// Identity is 0, so a zeroed value leaves the image unchanged.
/// </summary>
public enum Filter2DKernel
{
    Identity = 0,
    Blur3x3 = 1,
    Sharpen = 2,
    Edge = 3,
    Emboss = 4
}
