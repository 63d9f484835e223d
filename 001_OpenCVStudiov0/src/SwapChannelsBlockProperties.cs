namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a swap-channels block; the three flags pick which channel indices are
    /// exchanged.
    /// </summary>
    public sealed partial class SwapChannelsBlockProperties
    {
    }
}
