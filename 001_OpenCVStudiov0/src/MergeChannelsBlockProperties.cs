namespace OpenCVStudio_v0
{
    /// <summary>
    /// Read-only help texts for the channel merge block. None of these values are settings.
    /// </summary>
    public sealed partial class MergeChannelsBlockProperties
    {
    }
}
