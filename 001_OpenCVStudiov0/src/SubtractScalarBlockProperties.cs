namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a subtract-scalar block; Value is the only stored parameter.
    /// </summary>
    public sealed partial class SubtractScalarBlockProperties
    {
    }
}
