namespace OpenCVStudio_v0;

/// <summary>
/// Includes Wrap, which RotateBorderMode does not have.
/// </summary>
public enum BorderTypeMode
{
    Constant = 0,
    Replicate = 1,
    Reflect = 2,
    Reflect101 = 3,
    Wrap = 4
}
