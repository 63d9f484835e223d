using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for multiplying the image by a constant.
    /// </summary>
    public sealed partial class MultiplyScalarBlockProperties
    {
    }
}
