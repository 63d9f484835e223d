namespace OpenCVStudio_v0;

/// <summary>
/// Original is -1, so 0 to 2 can line up with B, G, R channel order.
/// </summary>
public enum ChannelSelectionMode
{
    Blue = 0,
    Green = 1,
    Red = 2,
    Original = -1
}
