namespace OpenCVStudio_v0;

/// <summary>
/// BGR is first and 0, matching OpenCV's default channel order.
/// </summary>
public enum ColorSpaceMode
{
    BGR = 0,
    HSV = 1,
    HLS = 2,
    Lab = 3,
    YCrCb = 4
}
