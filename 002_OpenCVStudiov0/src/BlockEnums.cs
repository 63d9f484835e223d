/*
 * Enumerations that hold block settings and block metadata. They cover the category and data-type
 * tags of a block and the option lists that image operations offer. Most option enums count up
 * from 0. The category and source-slot enums step by ten instead.
 */
namespace OpenCVStudio_v0
{
    public enum AdaptiveThresholdMethodMode
    {
        Mean = 0,
        Gaussian = 1
    }
    public enum AdaptiveThresholdTypeMode
    {
        Binary = 0,
        BinaryInv = 1
    }
    public enum ApproxPolyDPEpsilonMode
    {
        Pixels = 0,
        PerimeterPercent = 1
    }
    /// <summary>
    /// Values rise in steps of ten, so a category's number grows with its place in the list.
    /// </summary>
    public enum BlockCategory
    {
        InputOutput = 10,
        ColorChannels = 20,
        ImageGeometry = 30,
        Filtering = 40,
        GradientsEdges = 50,
        Thresholding = 60,
        Morphology = 70,
        SingleImageMath = 80,
        TwoImageMath = 90,
        HistogramContrast = 100,
        Statistics = 110,
        Contours = 120,
        ContourGeometry = 130,
        Segmentation = 140,
        Registration = 150,
        GeometricTransforms = 160,
        MultiImage = 170,
        Diagnostics = 180,

        // Categories of the block list in BlockLibraryController (001).
        Source = 190,
        Geometry = 200,
        Output = 210,
        Operation = 220,
        ColorMaps = 230,
        Grid = 240
    }
    /// <summary>
    /// None is 0, so a field of this type that is never set reads as None. Image2 and Passthrough
    /// continue the count at 17 and 18.
    /// </summary>
    public enum BlockDataType
    {
        None = 0,
        Image = 1,
        GrayImage = 2,
        BinaryMask = 3,
        TwoImages = 4,
        ImageCollection = 5,
        ChannelCollection = 6,
        Kernel = 7,
        TransformMatrix = 8,
        Contours = 9,
        Points = 10,
        Histogram = 11,
        ConnectedComponents = 12,
        Number = 13,
        Scalar = 14,
        Rectangle = 15,
        RotatedRectangle = 16,

        // Kinds of the block list in BlockLibraryController (001).
        Image2 = 17,
        Passthrough = 18
    }
    public enum BlurTypeMode
    {
        Average = 0,
        Gaussian = 1,
        Median = 2,
        Bilateral = 3
    }
    /// <summary>
    /// The same names carry other numbers in BoxFilterBorderMode: Constant is 0 here but 4 there. A
    /// cast between the two enums changes the meaning, so convert by name.
    /// </summary>
    public enum BorderTypeMode
    {
        Constant = 0,
        Replicate = 1,
        Reflect = 2,
        Reflect101 = 3,
        Wrap = 4
    }
    /// <summary>
    /// Default takes 0 here, and Constant moves to 4. Because of this, values can't be cast to or
    /// from BorderTypeMode.
    /// </summary>
    public enum BoxFilterBorderMode
    {
        Default = 0,
        Replicate = 1,
        Reflect = 2,
        Reflect101 = 3,
        Constant = 4
    }
    /// <summary>
    /// Blue, Green and Red take 0, 1 and 2, the positions of those channels in a BGR image.
    /// Original sits at -1, outside that index range.
    /// </summary>
    public enum ChannelSelectionMode
    {
        Original = -1,
        Blue = 0,
        Green = 1,
        Red = 2
    }
    /// <summary>
    /// The values come in pairs. Each even value converts from BGR, and the odd value after it
    /// converts back. For example, BgrToLab is 6 and LabToBgr is 7.
    /// </summary>
    public enum ColorConversionMode
    {
        BgrToGray = 0,
        GrayToBgr = 1,
        BgrToHsv = 2,
        HsvToBgr = 3,
        BgrToHls = 4,
        HlsToBgr = 5,
        BgrToLab = 6,
        LabToBgr = 7,
        BgrToYCrCb = 8,
        YCrCbToBgr = 9,
        BgrToRgb = 10,
        RgbToBgr = 11,
        BgrToBgra = 12,
        BgraToBgr = 13
    }
    public enum ColorMapMode
    {
        Autumn = 0,
        Bone = 1,
        Jet = 2,
        Winter = 3,
        Rainbow = 4,
        Ocean = 5,
        Summer = 6,
        Spring = 7,
        Cool = 8,
        Hsv = 9,
        Pink = 10,
        Hot = 11,
        Parula = 12,
        Magma = 13,
        Inferno = 14,
        Plasma = 15,
        Viridis = 16,
        Cividis = 17,
        Twilight = 18,
        TwilightShifted = 19,
        Turbo = 20,
        DeepGreen = 21
    }
    public enum ColorSpaceMode
    {
        BGR = 0,
        HSV = 1,
        HLS = 2,
        Lab = 3,
        YCrCb = 4
    }
    public enum CompareOperation
    {
        Less = 0,
        LessEqual = 1,
        Equal = 2,
        Greater = 3,
        GreaterEqual = 4,
        NotEqual = 5
    }
    public enum ContourApproximationMode
    {
        None = 0,
        Simple = 1,
        TC89L1 = 2,
        TC89KCOS = 3
    }
    public enum ContourRetrievalMode
    {
        External = 0,
        List = 1,
        CComp = 2,
        Tree = 3
    }
    public enum DemosaicingAlgorithm
    {
        Bilinear = 0,
        VNG = 1,
        EdgeAware = 2,
        Gray = 3
    }
    public enum DemosaicingPattern
    {
        RGGB = 0,
        BGGR = 1,
        GRBG = 2,
        GBRG = 3
    }
    public enum Filter2DKernel
    {
        Identity = 0,
        Blur3x3 = 1,
        Sharpen = 2,
        Edge = 3,
        Emboss = 4
    }
    public enum ImageFlipMode
    {
        Horizontal = 0,
        Vertical = 1,
        Both = 2
    }
    public enum ImageSaveFormat
    {
        PNG = 0,
        JPEG = 1,
        BMP = 2,
        TIFF = 3
    }
    public enum LutMode
    {
        Identity = 0,
        Invert = 1,
        Gamma = 2,
        Threshold = 3
    }
    public enum MagnitudeDirection
    {
        Both = 0,
        X = 1,
        Y = 2
    }
    public enum MorphologyKernelShape
    {
        Rectangle = 0,
        Ellipse = 1,
        Cross = 2
    }
    public enum MorphologyOperationMode
    {
        Erode = 0,
        Dilate = 1,
        Open = 2,
        Close = 3,
        Gradient = 4,
        TopHat = 5,
        BlackHat = 6
    }
    public enum NormalizeMode
    {
        MinMax = 0,
        L1 = 1,
        L2 = 2
    }
    public enum ResizeInterpolation
    {
        Nearest = 0,
        Linear = 1,
        Cubic = 2,
        Area = 3,
        Lanczos4 = 4
    }
    public enum ResizeMode
    {
        ExactSize = 0,
        ScalePercent = 1
    }
    /// <summary>
    /// The first four members match BorderTypeMode, but Wrap has no counterpart here.
    /// </summary>
    public enum RotateBorderMode
    {
        Constant = 0,
        Replicate = 1,
        Reflect = 2,
        Reflect101 = 3
    }
    public enum SepFilterKernel
    {
        Identity = 0,
        Blur = 1,
        Gaussian = 2,
        Edge = 3
    }
    /// <summary>
    /// Otsu and Triangle follow on as 5 and 6, in sequence, so they can't be OR-combined with the
    /// other types as bit flags.
    /// </summary>
    public enum SimpleThresholdType
    {
        Binary = 0,
        BinaryInv = 1,
        Trunc = 2,
        ToZero = 3,
        ToZeroInv = 4,
        Otsu = 5,
        Triangle = 6
    }
    public enum SobelDirection
    {
        X = 0,
        Y = 1,
        Both = 2
    }
    /// <summary>
    /// None is 0 and the slots step by ten, so an unset field reads as no slot.
    /// </summary>
    public enum SourceImageSlot
    {
        None = 0,
        Main = 10,
        Second = 20
    }
    public enum ThinningAlgorithmMode
    {
        ZhangSuen = 0,
        GuoHall = 1
    }
}
