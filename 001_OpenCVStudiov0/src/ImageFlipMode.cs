namespace OpenCVStudio_v0;

/// <summary>
/// Both flips around both axes at once.
/// </summary>
public enum ImageFlipMode
{
    Horizontal = 0,
    Vertical = 1,
    Both = 2
}
