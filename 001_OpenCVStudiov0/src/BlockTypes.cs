/*
 * Holds the block type names as string constants. A constant's name can differ from its value:
 * SourceImage holds "ImageSource". The tests pass these value strings to Studio.Add and AddSource.
 * So a renamed value breaks every pipeline that is built from that string.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Block type names of the block list in BlockLibraryController; a type the library registers keeps
/// the library's name.
/// </summary>
public static class BlockTypes
{
    public const string SourceImage = "ImageSource";
    /// <summary>
    /// The tests pass this value when they add the second source, which feeds the two-image blocks
    /// such as AbsDiff, Add and the bitwise blocks.
    /// </summary>
    public const string SourceImage2 = "SecondImageSource";
    public const string MaskImage = "MaskImage";
    public const string SaveImage = "ImageSave";
    public const string DropResizeToFit = "DropResizeToFit";
    public const string OutputGrid = "OutputGrid";
    public const string Abs = "Abs";
    public const string AbsDiff = "AbsDiff";
    public const string AdaptiveThreshold = "AdaptiveThreshold";
    public const string Add = "Add";
    public const string AddBorder = "AddBorder";
    public const string AddScalar = "AddScalar";
    public const string AddWeighted = "AddWeighted";
    public const string AlignImage = "AlignImage";
    public const string ApplyColorMap = "ApplyColorMap";
    public const string ApproxPolyDP = "ApproxPolyDP";
    public const string ArcLength = "ArcLength";
    public const string BilateralFilter = "BilateralFilter";
    public const string BitwiseAnd = "BitwiseAnd";
    public const string BitwiseNot = "BitwiseNot";
    public const string BitwiseOr = "BitwiseOr";
    public const string BitwiseXor = "BitwiseXor";
    public const string Blur = "Blur";
    public const string BoundingRect = "BoundingRect";
    public const string BoxFilter = "BoxFilter";
}
