namespace OpenCVStudio_v0;

/// <summary>
/// Settings object shown in the property grid for a skeletonization block; the executor reads
/// Algorithm back by property name, so renaming it breaks that lookup.
/// </summary>
public sealed partial class ThinningBlockProperties
{
}
