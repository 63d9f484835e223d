namespace OpenCVStudio_v0;

/// <summary>
/// ExactSize is 0 and therefore the default value.
/// </summary>
public enum ResizeMode
{
    ExactSize = 0,
    ScalePercent = 1
}
