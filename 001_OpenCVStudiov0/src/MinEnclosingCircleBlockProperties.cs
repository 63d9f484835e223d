using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Describes the minimum enclosing circle block. It has no settings.
    /// </summary>
    public sealed partial class MinEnclosingCircleBlockProperties
    {
    }
}
