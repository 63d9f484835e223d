using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока BitwiseAnd.
/// </summary>
public sealed partial class BitwiseAndBlockProperties
{
}
