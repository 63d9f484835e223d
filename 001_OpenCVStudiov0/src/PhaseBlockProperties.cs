using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the gradient direction (phase) block.
    /// </summary>
    public sealed partial class PhaseBlockProperties
    {
    }
}
