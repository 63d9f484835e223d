using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a PyrDown block; member names double as parameter names read by the
    /// executor.
    /// </summary>
    public sealed partial class PyrDownBlockProperties
    {
    }
}
