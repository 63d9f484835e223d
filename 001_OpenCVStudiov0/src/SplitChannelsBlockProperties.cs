namespace OpenCVStudio_v0
{
    /// <summary>
    /// Read-only text shown for a split block; it holds no parameters.
    /// </summary>
    public sealed partial class SplitChannelsBlockProperties
    {
    }
}
