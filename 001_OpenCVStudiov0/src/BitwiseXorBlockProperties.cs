using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока BitwiseXor.
/// </summary>
public sealed partial class BitwiseXorBlockProperties
{
}
