namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a Sobel block; member names are the parameter keys the executor reads.
    /// </summary>
    public sealed partial class SobelBlockProperties
    {
    }
}
