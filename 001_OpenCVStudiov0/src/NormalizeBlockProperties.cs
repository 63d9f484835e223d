using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for Cv2.Normalize.
    /// </summary>
    public sealed partial class NormalizeBlockProperties
    {
    }
}
