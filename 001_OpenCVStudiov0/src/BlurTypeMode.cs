namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep stored blur choices stable.
/// </summary>
public enum BlurTypeMode
{
    Average = 0,
    Gaussian = 1,
    Median = 2,
    Bilateral = 3
}
