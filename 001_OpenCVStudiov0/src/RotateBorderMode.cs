namespace OpenCVStudio_v0;

/// <summary>
/// Has no Wrap member; TranslateExecutor maps each value to a BorderTypes entry.
/// </summary>
public enum RotateBorderMode
{
    Constant = 0,
    Replicate = 1,
    Reflect = 2,
    Reflect101 = 3
}
