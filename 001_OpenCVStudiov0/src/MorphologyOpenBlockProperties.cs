namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the Open operation. None of these values are settings.
    /// </summary>
    public sealed partial class MorphologyOpenBlockProperties
    {
    }
}
