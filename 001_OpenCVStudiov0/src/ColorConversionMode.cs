namespace OpenCVStudio_v0;

/// <summary>
/// Forward and reverse conversions sit as even/odd pairs.
/// </summary>
public enum ColorConversionMode
{
    BgrToGray = 0,
    GrayToBgr = 1,

    BgrToHsv = 2,
    HsvToBgr = 3,

    BgrToHls = 4,
    HlsToBgr = 5,

    BgrToLab = 6,
    LabToBgr = 7,

    BgrToYCrCb = 8,
    YCrCbToBgr = 9,

    BgrToRgb = 10,
    RgbToBgr = 11,

    BgrToBgra = 12,
    BgraToBgr = 13
}
