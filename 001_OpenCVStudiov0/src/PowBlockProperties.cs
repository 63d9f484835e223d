using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for raising each pixel to a power.
    /// </summary>
    public sealed partial class PowBlockProperties
    {
    }
}
