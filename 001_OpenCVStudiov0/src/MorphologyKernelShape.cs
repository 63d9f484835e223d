namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved kernel shapes stable.
/// </summary>
public enum MorphologyKernelShape
{
    Rectangle = 0,
    Ellipse = 1,
    Cross = 2
}
