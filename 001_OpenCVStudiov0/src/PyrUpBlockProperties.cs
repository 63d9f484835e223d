using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a PyrUp block; member names are the parameter keys the executor reads.
    /// </summary>
    public sealed partial class PyrUpBlockProperties
    {
    }
}
