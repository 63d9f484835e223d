namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers let stored settings survive reordering.
/// </summary>
public enum AdaptiveThresholdTypeMode
{
    Binary = 0,
    BinaryInv = 1
}
