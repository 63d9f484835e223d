namespace OpenCVStudio_v0;

/// <summary>
/// Settings for the translate block; the executor falls back to the same defaults here when a
/// property is missing.
/// </summary>
public sealed partial class TranslateBlockProperties
{
}
