namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the Close operation. None of these values are settings.
    /// </summary>
    public sealed partial class MorphologyCloseBlockProperties
    {
    }
}
