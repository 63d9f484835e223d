using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Maps each 8-bit value through a 256-entry table that is built from the mode.
    /// </summary>
    public sealed partial class LutExecutor : IImageBlockExecutor
    {
    }
}
