namespace OpenCVStudio_v0;

/// <summary>
/// Explicit values keep stored settings stable when members are reordered.
/// </summary>
public enum AdaptiveThresholdMethodMode
{
    Mean = 0,
    Gaussian = 1
}
