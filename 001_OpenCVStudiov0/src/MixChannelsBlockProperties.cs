using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Each value gives the input channel index to copy into output channel 0, 1 or 2.
    /// </summary>
    public sealed partial class MixChannelsBlockProperties
    {
    }
}
