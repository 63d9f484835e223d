namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved operations stable.
/// </summary>
public enum MorphologyOperationMode
{
    Erode = 0,
    Dilate = 1,
    Open = 2,
    Close = 3,
    Gradient = 4,
    TopHat = 5,
    BlackHat = 6
}
