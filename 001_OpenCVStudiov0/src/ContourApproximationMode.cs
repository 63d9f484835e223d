namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved approximation choices stable.
/// </summary>
public enum ContourApproximationMode
{
    None = 0,
    Simple = 1,
    TC89L1 = 2,
    TC89KCOS = 3
}
