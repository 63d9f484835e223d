namespace OpenCVStudio_v0
{
    /// <summary>
    /// Applies Cv2.SepFilter2D with a row kernel and a column kernel. The output depth equals the
    /// input depth.
    /// </summary>
    public sealed partial class SepFilter2DExecutor : IImageBlockExecutor
    {
    }
}
