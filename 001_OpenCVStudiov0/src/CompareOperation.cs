namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved comparison choices stable.
/// </summary>
public enum CompareOperation
{
    Less = 0,
    LessEqual = 1,
    Equal = 2,
    Greater = 3,
    GreaterEqual = 4,
    NotEqual = 5
}
