namespace OpenCVStudio_v0
{
    /// <summary>
    /// Holds the whole separable kernel as one parameter, a SepFilterKernel preset.
    /// </summary>
    public sealed partial class SepFilter2DBlockProperties
    {
    }
}
