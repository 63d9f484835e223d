using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Normalizes the input with the selected norm. The defaults are MinMax over 0..255.
    /// </summary>
    public sealed partial class NormalizeExecutor : IImageBlockExecutor
    {
    }
}
