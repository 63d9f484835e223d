/*
 * Picks the object the property grid shows for a selected pipeline block. The block's type string
 * is matched against a fixed table, and on a hit a dedicated wrapper is built from the project
 * manager and the block; on a miss the block object itself is returned. Every wrapper receives the
 * same two arguments, so any wrapper that reads or writes parameters goes through the manager
 * using the block's Id. The factory holds no state and each call builds a new wrapper. Wrappers
 * that cache values in their constructor, such as the blur and box-filter ones, therefore reflect
 * the manager only as of the call that created them.
 */
using System;

namespace OpenCVStudio_v0;

/// <summary>
/// Создаёт типизированную обёртку свойств для выбранного блока.
/// Если для типа блока ещё не написано описание на русском, возвращается
/// сам ProjectBlock, чтобы PropertyGrid мог показать стандартные свойства.
/// </summary>
public static class BlockPropertiesFactory
{
    /// <summary>
    /// Returns object because the grid works from the runtime type of whatever it is given, and the
    /// fallback is a ProjectBlock rather than a wrapper. Callers that need a specific wrapper must
    /// type-test the result. For example, a block whose BlockType is "Blur" yields a
    /// BlurBlockProperties whose fields are loaded from the manager in its constructor. "BoxFilter"
    /// yields a wrapper whose setters clamp kernel sizes. "BoundingRect" yields a read-only view
    /// that keeps only the block and ignores the manager after its null check.
    /// </summary>
    public static object Create(ProjectManager projectManager, ProjectBlock projectBlock)
    {
        // Both arguments are checked before the switch. A null manager therefore throws even for a
        // block type that falls back to returning the block itself, where the manager would not
        // otherwise be used.
        ArgumentNullException.ThrowIfNull(projectManager);
        ArgumentNullException.ThrowIfNull(projectBlock);

        // The match is an exact, case-sensitive string comparison, so "blur" or "Blur " with a
        // trailing space falls through to the discard arm. The discard also matches a null
        // BlockType, which therefore returns the block rather than throwing. A new block kind
        // needs its own arm here; without one it falls back silently, with no error. Keys are
        // separate strings even where names overlap: "Blur", "GaussianBlur" and "MedianBlur" each
        // map to their own wrapper type.
        return projectBlock.BlockType switch
        {
            "ColorChannel" =>
                new ColorChannelBlockProperties(projectManager, projectBlock),

            "CvtColor" =>
                new CvtColorBlockProperties(projectManager, projectBlock),

            "Demosaicing" =>
                new DemosaicingBlockProperties(projectManager, projectBlock),

            "ExtractChannel" =>
                new ExtractChannelBlockProperties(projectManager, projectBlock),

            "ApplyColorMap" =>
                new ApplyColorMapBlockProperties(projectManager, projectBlock),

            "ConvertScaleAbs" =>
                new ConvertScaleAbsBlockProperties(projectManager, projectBlock),

            "Blur" =>
                new BlurBlockProperties(projectManager, projectBlock),

            "BoxFilter" =>
                new BoxFilterBlockProperties(projectManager, projectBlock),

            "MedianBlur" =>
                new MedianBlurBlockProperties(projectManager, projectBlock),

            "SimpleThreshold" =>
                new SimpleThresholdBlockProperties(projectManager, projectBlock),

            "InRange" =>
                new InRangeBlockProperties(projectManager, projectBlock),

            "Erode" =>
                new ErodeBlockProperties(projectManager, projectBlock),

            "Dilate" =>
                new DilateBlockProperties(projectManager, projectBlock),

            "AdaptiveThreshold" =>
                new AdaptiveThresholdBlockProperties(projectManager, projectBlock),

            "Morphology" =>
                new MorphologyBlockProperties(projectManager, projectBlock),
            "Thinning" =>
                new ThinningBlockProperties(projectManager, projectBlock),
            "BitwiseNot" =>
                new BitwiseNotBlockProperties(projectManager, projectBlock),
            "AddScalar" =>
                new AddScalarBlockProperties(projectManager, projectBlock),
            "SubtractScalar" =>
                new SubtractScalarBlockProperties(projectManager, projectBlock),
            "MultiplyScalar" =>
                new MultiplyScalarBlockProperties(projectManager, projectBlock),
            "DivideScalar" =>
                new DivideScalarBlockProperties(projectManager, projectBlock),
            "Pow" =>
                new PowBlockProperties(projectManager, projectBlock),
            "Sqrt" =>
                new SqrtBlockProperties(projectManager, projectBlock),
            "Abs" =>
                new AbsBlockProperties(projectManager, projectBlock),

            "Canny" =>
                new CannyBlockProperties(projectManager, projectBlock),
            "EqualizeHist" =>
                new EqualizeHistBlockProperties(projectManager, projectBlock),
            "CLAHE" =>
                new ClaheBlockProperties(projectManager, projectBlock),
            "BrightnessContrast" =>
                new BrightnessContrastBlockProperties(projectManager, projectBlock),
            "GammaCorrection" =>
                new GammaCorrectionBlockProperties(projectManager, projectBlock),
            "Normalize" =>
                new NormalizeBlockProperties(projectManager, projectBlock),
            "Invert" =>
                new InvertBlockProperties(projectManager, projectBlock),

            "Resize" =>
                new ResizeBlockProperties(projectManager, projectBlock),
            "Crop" =>
                new CropBlockProperties(projectManager, projectBlock),
            "Flip" =>
                new FlipBlockProperties(projectManager, projectBlock),
            "Rotate" =>
                new RotateBlockProperties(projectManager, projectBlock),
            "Translate" =>
                new TranslateBlockProperties(projectManager, projectBlock),
            "AddBorder" =>
                new AddBorderBlockProperties(projectManager, projectBlock),
            "GaussianBlur" =>
                new GaussianBlurBlockProperties(projectManager, projectBlock),
            "BilateralFilter" =>
                new BilateralFilterBlockProperties(projectManager, projectBlock),
            "Sobel" =>
                new SobelBlockProperties(projectManager, projectBlock),
            "Scharr" =>
                new ScharrBlockProperties(projectManager, projectBlock),
            "Laplacian" =>
                new LaplacianBlockProperties(projectManager, projectBlock),
            "PyrDown" =>
                new PyrDownBlockProperties(projectManager, projectBlock),
            "PyrUp" =>
                new PyrUpBlockProperties(projectManager, projectBlock),
            "PyrMeanShiftFiltering" =>
                new PyrMeanShiftFilteringBlockProperties(projectManager, projectBlock),

            "FindContours" =>
                new FindContoursBlockProperties(projectManager, projectBlock),
            "ContourFilter" =>
                new ContourFilterBlockProperties(projectManager, projectBlock),

            "ApproxPolyDP" =>
                new ApproxPolyDPBlockProperties(projectManager, projectBlock),
            "DrawContours" =>
                new DrawContoursBlockProperties(projectManager, projectBlock),
            "ContourArea" =>
                new ContourAreaBlockProperties(projectManager, projectBlock),
            "ArcLength" =>
                new ArcLengthBlockProperties(projectManager, projectBlock),
            "BoundingRect" =>
                new BoundingRectBlockProperties(projectManager, projectBlock),
            "MinAreaRect" =>
                new MinAreaRectBlockProperties(projectManager, projectBlock),
            
            "AbsDiff" =>
                new AbsDiffBlockProperties(projectManager, projectBlock),
            "BitwiseAnd" =>
                new BitwiseAndBlockProperties(projectManager, projectBlock),
            "BitwiseOr" =>
                new BitwiseOrBlockProperties(projectManager, projectBlock),
            "BitwiseXor" =>
                new BitwiseXorBlockProperties(projectManager, projectBlock),
            "AddWeighted" =>
                new AddWeightedBlockProperties(projectManager, projectBlock),
            "Add" =>
                new AddBlockProperties(projectManager, projectBlock),
            "Subtract" =>
                new SubtractBlockProperties(projectManager, projectBlock),
            "Multiply" =>
                new MultiplyBlockProperties(projectManager, projectBlock),
            "Divide" =>
                new DivideBlockProperties(projectManager, projectBlock),

            "MorphologyOpen" =>
                new MorphologyOpenBlockProperties(projectManager, projectBlock),
            "MorphologyClose" =>
                new MorphologyCloseBlockProperties(projectManager, projectBlock),
            "MorphologyGradient" =>
                new MorphologyGradientBlockProperties(projectManager, projectBlock),

            "ChannelSelector" => new ChannelSelectorBlockProperties(projectManager, projectBlock),
            "SplitChannels"   => new SplitChannelsBlockProperties(projectManager, projectBlock),
            "MergeChannels"   => new MergeChannelsBlockProperties(projectManager, projectBlock),
            "SwapChannels"    => new SwapChannelsBlockProperties(projectManager, projectBlock),
            "ImageSave"         => new ImageSaveBlockProperties(projectManager, projectBlock),

            "MixChannels" => new MixChannelsBlockProperties(projectManager, projectBlock),
            "Lut" => new LutBlockProperties(projectManager, projectBlock),
            
            "Transpose"     => new TransposeBlockProperties(projectManager, projectBlock),
            "CopyMakeBorder" => new CopyMakeBorderBlockProperties(projectManager, projectBlock),
            "GetRectSubPix"  => new GetRectSubPixBlockProperties(projectManager, projectBlock),


            "Filter2D"   => new Filter2DBlockProperties(projectManager, projectBlock),
            "SepFilter2D"=> new SepFilter2DBlockProperties(projectManager, projectBlock),
            "FastNlMeansDenoising" => new FastNlMeansDenoisingBlockProperties(projectManager, projectBlock),
            "FastNlMeansDenoisingColored" => new FastNlMeansDenoisingColoredBlockProperties(projectManager, projectBlock),

            "Magnitude" => new MagnitudeBlockProperties(projectManager, projectBlock),
            "Phase" => new PhaseBlockProperties(projectManager, projectBlock),
            
            "CompareScalar" => new CompareScalarBlockProperties(projectManager, projectBlock),

            "MinEnclosingCircle" => new MinEnclosingCircleBlockProperties(projectManager, projectBlock),
            "ConvexHull"         => new ConvexHullProperties(projectManager, projectBlock),
            "FitEllipse" => new FitEllipseBlockProperties(projectManager, projectBlock),

            "FindTransformECC" => new FindTransformECCProperties(projectManager, projectBlock),
            "AlignImage" => new AlignImageProperties(projectManager, projectBlock),

            _ =>
                projectBlock
        };
    }
}
