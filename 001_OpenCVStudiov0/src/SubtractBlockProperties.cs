namespace OpenCVStudio_v0
{
    /// <summary>
    /// Read-only text for the two-image subtract block.
    /// </summary>
    public sealed partial class SubtractBlockProperties
    {
    }
}
