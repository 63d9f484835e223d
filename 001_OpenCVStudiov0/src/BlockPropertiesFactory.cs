using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public static class BlockPropertiesFactory
{
    /// <summary>
    /// Возвращает объект свойств для PropertyGrid по ProjectBlock.
    /// </summary>
    public static object? Create(ProjectManager projectManager, ProjectBlock projectBlock)
    {
        var blockType = projectBlock.BlockType;

        // Maps each block type to its grid object. An unknown type gets a stub that shows only its
        // type name.
        return blockType switch
        {
            BlockTypes.Resize => Resize(projectBlock),
            BlockTypes.Dilate => Dilate(projectBlock),
            BlockTypes.Erode => Erode(projectBlock),
            BlockTypes.BrightnessCorrection => BrightnessCorrection(projectBlock),
            BlockTypes.Canny => Canny(projectBlock),
            BlockTypes.FindContours => FindContours(projectBlock),
            BlockTypes.DrawContours => DrawContours(projectBlock),
            BlockTypes.Threshold => Threshold(projectBlock),
            BlockTypes.CvtColor => CvtColor(projectBlock),
            BlockTypes.SourceImage => SourceImage(projectBlock),
            BlockTypes.MaskImage => MaskImage(projectBlock),
            BlockTypes.WarpCalculator => WarpCalculator(projectBlock),
            BlockTypes.Warp => Warp(projectBlock),
            BlockTypes.SobelPartial => SobelPartial(projectBlock),
            BlockTypes.SobelIntensity => SobelIntensity(projectBlock),
            BlockTypes.RotateImage => RotateImage(projectBlock),
            BlockTypes.GaussianBlur => GaussianBlur(projectBlock),
            BlockTypes.SupperParamsCorrectionOratorPatterns => SupperParamsCorrectionOratorPatterns(projectBlock),
            BlockTypes.Resample => Resample(projectBlock),
            BlockTypes.Undistort => Undistort(projectBlock),
            BlockTypes.SourceImage2 => SourceImage2(projectBlock),
            BlockTypes.SaveImage => SaveImage(projectBlock),
            BlockTypes.SaveContours => SaveContours(projectBlock),
            BlockTypes.Abs => Abs(projectBlock),
            BlockTypes.AbsDiff => AbsDiff(projectBlock),
            BlockTypes.Add => Add(projectBlock),
            BlockTypes.AddScalar => AddScalar(projectBlock),
            BlockTypes.AddWeighted => AddWeighted(projectBlock),
            BlockTypes.BitwiseAnd => BitwiseAnd(projectBlock),
            BlockTypes.BitwiseNot => BitwiseNot(projectBlock),
            BlockTypes.BitwiseOr => BitwiseOr(projectBlock),
            BlockTypes.BitwiseXor => BitwiseXor(projectBlock),
            BlockTypes.Blur => Blur(projectBlock),
            BlockTypes.AdaptiveThreshold => AdaptiveThreshold(projectBlock),
            BlockTypes.AddBorder => AddBorder(projectBlock),
            BlockTypes.AlignImage => AlignImage(projectBlock),
            BlockTypes.ApplyColorMap => ApplyColorMap(projectBlock),
            BlockTypes.ApproxPolyDP => ApproxPolyDP(projectBlock),
            BlockTypes.ArcLength => ArcLength(projectBlock),
            BlockTypes.BilateralFilter => BilateralFilter(projectBlock),
            BlockTypes.BoundingRect => BoundingRect(projectBlock),
            BlockTypes.BoxFilter => BoxFilter(projectBlock),

            _ => new ProjectViewStub { BlockType = blockType },
        };
    }

    /// <summary>
    /// Each factory copies values from the project block into a new object; changes in the grid
    /// reach the block only through code elsewhere.
    /// </summary>
    private static ArcLengthBlockProperties ArcLength(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Closed = projectBlock.ArcLengthClosed
        };

    private static ApproxPolyDPBlockProperties ApproxPolyDP(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            EpsilonMode = projectBlock.ApproxPolyDPEpsilonMode,
            Epsilon = projectBlock.ApproxPolyDPEpsilon,
            Closed = projectBlock.ApproxPolyDPClosed
        };

    private static ApplyColorMapBlockProperties ApplyColorMap(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            ColorMap = projectBlock.ApplyColorMap
        };

    /// <summary>
    /// Returns defaults without reading the block, so nothing stored on the block appears here.
    /// </summary>
    private static AlignImageProperties AlignImage(ProjectBlock projectBlock)
        => new();

    private static AddBorderBlockProperties AddBorder(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Top = projectBlock.AddBorderTop,
            Bottom = projectBlock.AddBorderBottom,
            Left = projectBlock.AddBorderLeft,
            Right = projectBlock.AddBorderRight,
            BorderMode = projectBlock.AddBorderMode,
            BorderValue = projectBlock.AddBorderValue
        };

    private static SaveContoursBlockProperties SaveContours(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            FileName = projectBlock.SaveContoursFileName
        };

    private static AdaptiveThresholdBlockProperties AdaptiveThreshold(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Method = projectBlock.AdaptiveThresholdMethodMode,
            ThresholdType = projectBlock.AdaptiveThresholdTypeMode,
            MaxValue = projectBlock.AdaptiveThresholdMaxValue,
            BlockSize = projectBlock.AdaptiveThresholdBlockSize,
            C = projectBlock.AdaptiveThresholdC
        };

    private static BlurBlockProperties Blur(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            BlurType = projectBlock.BlurTypeMode,
            KernelWidth = projectBlock.BlurKernelWidth,
            KernelHeight = projectBlock.BlurKernelHeight,
            SigmaX = projectBlock.BlurSigmaX
        };

    /// <summary>
    /// Documentation-only objects are returned for two-input blocks, so alpha, beta and gamma are
    /// not shown in the grid.
    /// </summary>
    private static AddWeightedBlockProperties AddWeighted(ProjectBlock projectBlock)
        => new();

    private static AddScalarBlockProperties AddScalar(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Value = projectBlock.AddScalarValue
        };

    private static AddBlockProperties Add(ProjectBlock projectBlock)
        => new();

    private static AbsDiffBlockProperties AbsDiff(ProjectBlock projectBlock)
        => new();

    private static AbsBlockProperties Abs(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static SaveImageBlockProperties SaveImage(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            FileName = projectBlock.SaveImageFileName
        };

    private static BitwiseAndBlockProperties BitwiseAnd(ProjectBlock projectBlock)
        => new();

    private static BitwiseNotBlockProperties BitwiseNot(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static BitwiseOrBlockProperties BitwiseOr(ProjectBlock projectBlock)
        => new();

    private static BitwiseXorBlockProperties BitwiseXor(ProjectBlock projectBlock)
        => new();

    private static SourceImage2BlockProperties SourceImage2(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static UndistortBlockProperties Undistort(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static ResampleBlockProperties Resample(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            InterpolationMode = projectBlock.ResampleInterpolationMode,
            BorderMode = projectBlock.ResampleBorderMode
        };

    private static SupperParamsCorrectionOratorPatternsProperties SupperParamsCorrectionOratorPatterns(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Shift = projectBlock.SuperShift,
            DC = projectBlock.SuperDC,
            DeltaC = projectBlock.SuperDeltaC
        };

    private static GaussianBlurBlockProperties GaussianBlur(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            KernelWidth = projectBlock.GaussianBlurKernelWidth,
            KernelHeight = projectBlock.GaussianBlurKernelHeight,
            SigmaX = projectBlock.GaussianBlurSigmaX
        };

    private static RotateImageBlockProperties RotateImage(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Angle = projectBlock.RotateImageAngle,
            Scale = projectBlock.RotateImageScale,
            InterpolationMode = projectBlock.RotateImageInterpolationMode,
            BorderMode = projectBlock.RotateImageBorderMode
        };

    private static SobelIntensityBlockProperties SobelIntensity(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static SobelPartialBlockProperties SobelPartial(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            DX = projectBlock.SobelPartialDX,
            DY = projectBlock.SobelPartialDY,
            Direction = projectBlock.SobelPartialDirection,
            Quality = projectBlock.SobelPartialQuality
        };

    private static WarpBlockProperties Warp(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static WarpCalculatorBlockProperties WarpCalculator(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Alpha = projectBlock.WarpAlpha,
            Beta = projectBlock.WarpBeta
        };

    private static MaskImageBlockProperties MaskImage(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static SourceImageBlockProperties SourceImage(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            AutoLoadFirstImage = projectBlock.SourceImageAutoLoadFirstImage
        };

    private static TransformFirstImageBlockProperties CvtColor(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Interpolation = projectBlock.CvtColor,
            UseBorder = projectBlock.CvtColorBorder
        };

    private static ThresholdBlockProperties Threshold(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            FirstThreshold = projectBlock.ThresholdFirst,
            SecondThreshold = projectBlock.ThresholdSecond,
            Method = projectBlock.ThresholdMethodMode,
            Type = projectBlock.ThresholdTypeMode
        };

    private static DrawContoursBlockProperties DrawContours(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            ThicknessOfContour = projectBlock.ContourThickness,
            Color = projectBlock.ContourColor
        };

    private static FindContoursBlockProperties FindContours(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            ContourThickness = projectBlock.ContourThickness,
            ContourColor = projectBlock.ContourColor,
            Input = projectBlock.ImageContourInput,
            Involution = projectBlock.ImageContourInvolution,
            Method = projectBlock.ImageContourMethod
        };

    private static CannyBlockProperties Canny(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            FirstThreshold = projectBlock.CannyFirstThreshold,
            SecondThreshold = projectBlock.CannySecondThreshold,
            Aperture = projectBlock.CannyAperture,
            GradientMode = projectBlock.CannyGradientMode,
            UseL2 = projectBlock.CannyUseL2,
            PreserveGrayscale = projectBlock.CannyPreserveGrayscale
        };

    private static BrightnessCorrectionBlockProperties BrightnessCorrection(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Brightness = projectBlock.Brightness,
            Constrast = projectBlock.Contrast,
            AlwaysOneChannel = projectBlock.AlwaysOneChannel,
            Crop = projectBlock.CropImageContrp
        };

    private static ErodeBlockProperties Erode(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Iterations = projectBlock.ErodeIteretions,
            Width = projectBlock.ErodeWidth,
            Height = projectBlock.ErodeHeight,
            Shape = projectBlock.ErodeShape,
            Operation = projectBlock.ErodeOperation,
            BorderMode = projectBlock.ErodeBorderMode
        };

    private static DilateBlockProperties Dilate(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Iterations = projectBlock.DilateIteretions,
            Width = projectBlock.DilateWidth,
            Height = projectBlock.DilateHeight,
            Shape = projectBlock.DilateShape,
            Operation = projectBlock.DilateOperaion,
            BorderMode = projectBlock.DilateBorderMode
        };

    private static ResizeBlockProperties Resize(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            Width = projectBlock.ResizeWidth,
            Height = projectBlock.ResizeHeight,
            ResizeFactor = projectBlock.ResizeFactor,
            Interpolation = projectBlock.ResizeInterpolationMode
        };

    private static BoundingRectBlockProperties BoundingRect(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position
        };

    private static BoxFilterBlockProperties BoxFilter(ProjectBlock projectBlock)
        => new()
        {
            BlockName = projectBlock.Name,
            BlockType = projectBlock.BlockType,
            Position = projectBlock.Position,
            KernelWidth = projectBlock.BoxKernelWidth,
            KernelHeight = projectBlock.BoxKernelHeight,
            Normalize = projectBlock.BoxNormalize,
            BorderMode = projectBlock.BoxBorderMode
        };
}
