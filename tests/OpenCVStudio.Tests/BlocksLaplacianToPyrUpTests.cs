/*
 * Runs the blocks from Laplacian to PyrUp in a short pipeline and checks hand-worked pixel values.
 * Each test uses the Studio harness to add a source image, append and configure the block, and
 * call Executor.ExecuteAll. The disposable result exposes Image, ResultText or MinAreaRects for
 * the asserts. Many tests use the synthetic square, and their expected values assume a 64×64 black
 * picture with a 32×32 white square over rows and columns 16 to 47. Other tests store a value
 * through the project manager, bypassing the grid, or leave out a needed earlier block, and expect
 * the run to throw with a given message fragment.
 */
using System.Windows.Forms;
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

/// <summary>
/// Blocks Laplacian to PyrUp, each added from the library after a source image and run through
/// PipelineExecutor.
/// </summary>
public class BlocksLaplacianToPyrUpTests
{
    /// <summary>
    /// Counts pixels that are not black, so grey results count too, not only pure white. A
    /// three-channel image is first reduced to grey, because CountNonZero takes only one channel.
    /// </summary>
    private static int WhitePixels(Mat image)
    {
        // Cloning the one-channel case lets the using declaration dispose the copy rather than the
        // caller's image.
        using var gray = image.Channels() == 1 ? image.Clone() : image.CvtColor(ColorConversionCodes.BGR2GRAY);
        return Cv2.CountNonZero(gray);
    }

    [Fact]
    public void LaplacianMarksTheSquaresEdgeAndLeavesFlatAreasBlack()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Laplacian"), "KernelSize", 5);

        using var result = studio.Executor.ExecuteAll();

        // The one-channel type shows the block reduces colour to grey before filtering. At<byte>
        // takes (row, column), so (32,32) is inside the flat white, (2,2) is in the flat black
        // corner, and (16,32) is on the square's top edge, where the second derivative saturates
        // to 255.
        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        Assert.Equal(0, result.Image.At<byte>(32, 32));
        Assert.Equal(0, result.Image.At<byte>(2, 2));
        Assert.Equal(255, result.Image.At<byte>(16, 32));
    }

    [Fact]
    public void LutInInvertModeTurnsBlackIntoWhite()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Lut"), "Mode", LutMode.Invert);

        using var result = studio.Executor.ExecuteAll();

        // Inverting maps each value v to 255 − v, so the black corner (2,2) turns fully white and
        // the white centre (32,32) turns black.
        Assert.Equal(new Vec3b(255, 255, 255), result.Image.At<Vec3b>(2, 2));
        Assert.Equal(new Vec3b(0, 0, 0), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void MagnitudeInXDirectionSeesOnlyVerticalEdges()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Magnitude"), "Direction", MagnitudeDirection.X);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        // (32,16) lies on the left vertical edge, where the x-derivative is large. (16,32) lies on
        // the top horizontal edge, where brightness changes only along y, so the x-magnitude there
        // is 0.
        Assert.True(result.Image.At<byte>(32, 16) > 100);
        Assert.Equal(0, result.Image.At<byte>(16, 32));
    }

    [Fact]
    public void MedianBlurRemovesASinglePixelOfNoise()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(0));
        // A single white pixel on black. Every 3×3 window around it holds at most one white value
        // out of nine, so the median is 0 everywhere.
        input.Set(20, 20, new Vec3b(255, 255, 255));
        studio.AddSource(input);
        studio.Set(studio.Add("MedianBlur"), "KernelSize", 3);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(0, WhitePixels(result.Image));
    }

    [Fact]
    public void MergeChannelsAfterSplitChannelsRebuildsTheSplitImage()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(10, 20, 30));
        studio.AddSource(input);
        studio.Add("SplitChannels");
        studio.Set(studio.Add("Lut"), "Mode", LutMode.Invert);
        studio.Add("MergeChannels");

        using var result = studio.Executor.ExecuteAll();

        // Inverting (10,20,30) would give (245,235,225), so getting the source value back means
        // MergeChannels rebuilds from the channels SplitChannels produced, not from the Lut
        // output.
        Assert.Equal(new Vec3b(10, 20, 30), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void MinAreaRectFindsTheSquaresSize()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        // CvtColor first gives FindContours a one-channel picture; MinAreaRect then reads the
        // contours found.
        studio.Add("CvtColor");
        studio.Add("FindContours");
        studio.Add("MinAreaRect");

        using var result = studio.Executor.ExecuteAll();

        // Assert.Single requires exactly one rectangle, one per contour of the square.
        var rectangle = Assert.Single(result.MinAreaRects!.Rectangles);
        // The contour runs through pixel centres 16 to 47, so each side is 47 − 16 = 31, allowed
        // within 0.5.
        Assert.Equal(31, rectangle.Size.Width, 0.5);
        Assert.Equal(31, rectangle.Size.Height, 0.5);
        // The centre is the midpoint (16 + 47) / 2 = 31.5 on both axes.
        Assert.Equal(new Point2f(31.5f, 31.5f), rectangle.Center);
    }

    [Fact]
    public void MinEnclosingCircleCountsOneCirclePerContour()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(0));
        // Two filled discs far enough apart not to touch, so FindContours sees two separate
        // contours and the circle block reports 2.
        Cv2.Circle(input, new OpenCvSharp.Point(15, 15), 5, Scalar.All(255), -1);
        Cv2.Circle(input, new OpenCvSharp.Point(45, 45), 8, Scalar.All(255), -1);
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        studio.Add("MinEnclosingCircle");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal("Рассчитано описанных окружностей: 2", result.ResultText);
    }

    [Fact]
    public void MixChannelsCopiesTheChosenInputChannels()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(10, 20, 30));
        studio.AddSource(input);
        // With input (10,20,30) the expected (30,20,20) implies output 0 takes input channel 2 and
        // output 1 takes input 1 by default. Setting Channel2 to 1 makes output 2 take input
        // channel 1 as well.
        studio.Set(studio.Add("MixChannels"), "Channel2", 1);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(30, 20, 20), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void MorphologyErodeShrinksTheSquareByItsKernelWidthAndHeight()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Morphology");
        studio.Set(block, "Operation", MorphologyOperationMode.Erode);
        studio.Set(block, "KernelWidth", 5);

        using var result = studio.Executor.ExecuteAll();

        // The 5-wide kernel removes 2 columns from each side, giving 32 − 4 = 28. The unset height
        // removes 1 row from top and bottom, giving 30, which implies a default height of 3.
        Assert.Equal(28 * 30, WhitePixels(result.Image));
    }

    [Fact]
    public void MorphologyOpenRemovesASpeckAndKeepsTheSquare()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        // A lone white speck far from the square; opening (erode then dilate) erases it while the
        // square survives intact.
        input.Set(3, 3, new Vec3b(255, 255, 255));
        studio.AddSource(input);
        studio.Add("MorphologyOpen");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(32 * 32, WhitePixels(result.Image));
    }

    [Fact]
    public void MorphologyCloseFillsAHoleInTheSquare()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        // A single black hole inside the square; closing (dilate then erode) fills it, restoring
        // all 32×32 white pixels.
        input.Set(30, 30, new Vec3b(0, 0, 0));
        studio.AddSource(input);
        studio.Add("MorphologyClose");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(32 * 32, WhitePixels(result.Image));
    }

    [Fact]
    public void MorphologyGradientLeavesOnlyTheSquaresBorder()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("MorphologyGradient");

        using var result = studio.Executor.ExecuteAll();

        // With a 3×3 kernel, dilation grows the square to 34×34 and erosion shrinks it to 30×30.
        // Their difference is the ring counted here: 1156 − 900 = 256 pixels.
        Assert.Equal(34 * 34 - 30 * 30, WhitePixels(result.Image));
    }

    [Fact]
    public void MultiplyMultipliesTheMainImageByTheSecond()
    {
        using var studio = new Studio();
        using var first = Studio.Filled(Scalar.All(10));
        using var second = Studio.Filled(new Scalar(2, 3, 4));
        studio.AddSource(first);
        // The second source goes in as a SecondImageSource block; Multiply multiplies the main
        // image by it per channel, so 10 × (2,3,4) = (20,30,40).
        studio.AddSource(second, "SecondImageSource");
        studio.Add("Multiply");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(20, 30, 40), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void MultiplyScalarScalesEveryChannel()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(10, 20, 30));
        studio.AddSource(input);
        // Scaling (10,20,30) by 2 gives (20,40,60); no channel reaches 255, so nothing saturates.
        studio.Set(studio.Add("MultiplyScalar"), "Scale", 2.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(20, 40, 60), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void NormalizeStretchesValuesToTheChosenRange()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Normalize");
        studio.Set(block, "Alpha", 50.0);
        studio.Set(block, "Beta", 100.0);

        using var result = studio.Executor.ExecuteAll();

        // Min-max normalisation maps the darkest value (black) to Alpha = 50 and the brightest
        // (white) to Beta = 100.
        Assert.Equal(new Vec3b(50, 50, 50), result.Image.At<Vec3b>(2, 2));
        Assert.Equal(new Vec3b(100, 100, 100), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void PhaseGivesTheGradientDirectionOfEachEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Phase"), "AngleInDegrees", false);

        using var result = studio.Executor.ExecuteAll();

        // Left edge: brightness rises to the right, 0 rad; right edge: π; top edge: π/2.
        Assert.Equal(0, result.Image.At<byte>(32, 15));
        // The ranges fit a scale of 255 per full turn of 2π radians: π gives about 127.5 and π/2
        // about 63.75.
        Assert.InRange(result.Image.At<byte>(32, 48), (byte)126, (byte)128);
        Assert.InRange(result.Image.At<byte>(15, 32), (byte)63, (byte)64);
    }

    [Theory]
    [InlineData(2.0, 10, 100, 255)]
    [InlineData(0.5, 100, 10, 16)]
    public void PowRaisesEachValueToThePower(double power, int gray, byte expectedGray, byte expectedWhite)
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(gray));
        // A grey background with a white square; each case checks a mid value and the white value.
        Cv2.Rectangle(input, new Rect(16, 16, 32, 32), Scalar.All(255), -1);
        studio.AddSource(input);
        studio.Set(studio.Add("Pow"), "Power", power);

        using var result = studio.Executor.ExecuteAll();

        // Power 2: 10² = 100, and 255² saturates back to 255. Power 0.5: √100 = 10, and √255 ≈
        // 15.97 rounds to 16.
        Assert.Equal(new Vec3b(expectedGray, expectedGray, expectedGray), result.Image.At<Vec3b>(5, 5));
        Assert.Equal(new Vec3b(expectedWhite, expectedWhite, expectedWhite), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void PyrDownHalvesTheImageOncePerLevel()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("PyrDown"), "Levels", 2);

        using var result = studio.Executor.ExecuteAll();

        // Each level halves both sides: 64 → 32 → 16.
        Assert.Equal(new OpenCvSharp.Size(16, 16), result.Image.Size());
    }

    [Fact]
    public void PyrMeanShiftFilteringFlattensSmallColourDifferences()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(100));
        input.Set(20, 20, new Vec3b(110, 110, 110));
        studio.AddSource(input);
        studio.Set(studio.Add("PyrMeanShiftFiltering"), "ColorRadius", 30.0);

        using var result = studio.Executor.ExecuteAll();

        // The one pixel differs from its neighbours by 10, well inside the colour radius of 30, so
        // mean shift pulls it to the surrounding 100.
        Assert.Equal(new Vec3b(100, 100, 100), result.Image.At<Vec3b>(20, 20));
    }

    [Fact]
    public void PyrUpDoublesTheImageOncePerLevel()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("PyrUp"), "Levels", 2);

        using var result = studio.Executor.ExecuteAll();

        // Each level doubles both sides: 64 → 128 → 256.
        Assert.Equal(new OpenCvSharp.Size(256, 256), result.Image.Size());
    }

    [Theory]
    [InlineData("MixChannels", "Channel0", 5, "канал 0 должен быть в диапазоне 0-2")]
    [InlineData("MedianBlur", "KernelSize", 4, "должен быть нечётным")]
    [InlineData("PyrDown", "Levels", 9, "от 1 до 8")]
    public void RunRefusesAStoredValueThatBypassedTheGrid(string blockType, string parameter, int value, string message)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add(blockType);
        // Writing through the manager skips the grid's checks, so only the executor's own check at
        // run time can refuse these values.
        studio.Manager.SetBlockParameter(block.Id, parameter, value);

        var error = Assert.ThrowsAny<Exception>(() => studio.Executor.ExecuteAll());
        Assert.Contains(message, error.Message);
    }

    [Fact]
    public void MultiplyWithoutASecondImageSquaresTheMainImage()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(10));
        studio.AddSource(input);
        studio.Add("Multiply");

        using var result = studio.Executor.ExecuteAll();

        // With no second image, Multiply uses the main image for both operands, so 10 × 10 = 100.
        Assert.Equal(new Vec3b(100, 100, 100), result.Image.At<Vec3b>(5, 5));
    }

    [Theory]
    [InlineData("MixChannels", "трёхканальное")]
    [InlineData("MergeChannels", "коллекцию каналов")]
    [InlineData("MinAreaRect", "FindContours")]
    [InlineData("MinEnclosingCircle", "FindContours")]
    public void BlockRefusesAGrayImageOrAMissingEarlierBlock(string blockType, string message)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        // CvtColor leaves a grey image ahead of the block under test. MixChannels needs three
        // channels, MergeChannels needs the output of SplitChannels, and the contour blocks need
        // FindContours. None of these is met here, so each run must throw.
        studio.Add("CvtColor");
        studio.Add(blockType);

        var error = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        Assert.Contains(message, error.Message);
    }

    [Fact]
    public void PropertyGridShowsTheMorphologyOperationUnderMono()
    {
        using var studio = new Studio();
        studio.Add("Morphology");
        // Walks up from the selected item to the grid's root. The root's children are categories,
        // and flattening their children yields every property the grid shows for the added block.
        var item = studio.Grid.SelectedGridItem;
        while (item.Parent != null)
            item = item.Parent;

        var shown = item.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>())
            .Select(property => property.PropertyDescriptor!.Name);

        Assert.Contains("Operation", shown);
    }
}
