namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved algorithm choices stable.
/// </summary>
public enum DemosaicingAlgorithm
{
    Bilinear = 0,
    VNG = 1,
    EdgeAware = 2,
    Gray = 3
}
