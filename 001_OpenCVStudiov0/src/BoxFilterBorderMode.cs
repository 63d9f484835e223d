namespace OpenCVStudio_v0;

/// <summary>
/// Default comes first here, unlike BorderTypeMode, so equal names have different numbers in the
/// two enums.
/// </summary>
public enum BoxFilterBorderMode
{
    Default = 0,
    Replicate = 1,
    Reflect = 2,
    Reflect101 = 3,
    Constant = 4
}
