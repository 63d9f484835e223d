using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed partial class MedianBlurBlockProperties
    {
    }
}
