using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid model for a Laplacian block. The executor reads these values by property name
    /// through ProjectManager.GetBlockParameter.
    /// </summary>
    public sealed partial class LaplacianBlockProperties
    {
    }
}
