using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the LUT block. Only the field that matches Mode has an effect.
    /// </summary>
    public sealed partial class LutBlockProperties
    {
    }
}
