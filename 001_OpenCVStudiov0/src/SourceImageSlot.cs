namespace OpenCVStudio_v0;

/// <summary>
/// Values go up in steps of 10, leaving room for more slots.
/// </summary>
public enum SourceImageSlot
{
    None = 0,
    Main = 10,
    Second = 20
}
