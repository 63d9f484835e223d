namespace OpenCVStudio_v0;

/// <summary>
/// Transpose takes no settings; only read-only identity fields are shown.
/// </summary>
public sealed partial class TransposeBlockProperties
{
}
