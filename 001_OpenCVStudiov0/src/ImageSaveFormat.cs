namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved format choices stable.
/// </summary>
public enum ImageSaveFormat
{
    PNG = 0,
    JPEG = 1,
    BMP = 2,
    TIFF = 3
}
