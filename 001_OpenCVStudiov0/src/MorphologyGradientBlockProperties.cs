namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the Gradient operation. None of these values are settings.
    /// </summary>
    public sealed partial class MorphologyGradientBlockProperties
    {
    }
}
