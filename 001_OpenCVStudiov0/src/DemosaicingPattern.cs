namespace OpenCVStudio_v0;

/// <summary>
/// Bayer layouts named by the colour order of the top-left 2×2 cell.
/// </summary>
public enum DemosaicingPattern
{
    RGGB = 0,
    BGGR = 1,
    GRBG = 2,
    GBRG = 3
}
