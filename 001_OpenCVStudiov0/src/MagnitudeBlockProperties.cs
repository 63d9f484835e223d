using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the gradient magnitude block, which combines Sobel X and Y.
    /// </summary>
    public sealed partial class MagnitudeBlockProperties
    {
    }
}
