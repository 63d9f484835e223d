using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Reorders the channels of a three-channel image. For example, indices 2, 1, 0 swap the first
    /// and last channel.
    /// </summary>
    public sealed partial class MixChannelsExecutor : IImageBlockExecutor
    {
    }
}
