using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Grid view of an Abs block. Every member is read-only, so editing this object changes nothing in
/// the project block.
/// </summary>
public sealed partial class AbsBlockProperties
{
}
