namespace OpenCVStudio_v0
{
    /// <summary>
    /// Read-only text for the Sqrt block; it holds no parameters.
    /// </summary>
    public sealed partial class SqrtBlockProperties
    {
    }
}
