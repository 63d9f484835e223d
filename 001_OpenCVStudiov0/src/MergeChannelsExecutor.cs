using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Merges the context channel collection into one multichannel image, which then becomes the
    /// current image.
    /// </summary>
    internal sealed partial class MergeChannelsExecutor
        : IChannelCollectionBlockExecutor
    {
    }
}
