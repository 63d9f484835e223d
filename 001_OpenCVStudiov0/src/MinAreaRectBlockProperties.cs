using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Describes the minimum-area rectangle block. It has no editable settings.
    /// </summary>
    public sealed partial class MinAreaRectBlockProperties
    {
    }
}
