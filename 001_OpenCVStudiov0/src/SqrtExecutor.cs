namespace OpenCVStudio_v0
{
    /// <summary>
    /// Applies Cv2.Sqrt element-wise to the input with no parameters.
    /// </summary>
    public sealed partial class SqrtExecutor : IImageBlockExecutor
    {
    }
}
