namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the two-image multiply block.
    /// </summary>
    public sealed partial class MultiplyBlockProperties
    {
    }
}
