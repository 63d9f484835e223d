namespace OpenCVStudio_v0;

/// <summary>
/// Mapped one-to-one to OpenCV flags in TranslateExecutor.
/// </summary>
public enum ResizeInterpolation
{
    Nearest = 0,
    Linear = 1,
    Cubic = 2,
    Area = 3,
    Lanczos4 = 4
}
