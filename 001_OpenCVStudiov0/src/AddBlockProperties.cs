using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока Add.
/// </summary>
public sealed partial class AddBlockProperties
{
}
