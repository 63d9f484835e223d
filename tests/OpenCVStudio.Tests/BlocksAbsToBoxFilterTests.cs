/*
 * Tests each block from Abs to BoxFilter by building a Studio pipeline. A source image goes in
 * first, sometimes with a second-image source, and then blocks are appended by type name. The test
 * sets their parameters, runs Executor.ExecuteAll and checks pixels, sizes or measurements of the
 * result. Blocks that need earlier output come after the blocks that make it. CvtColor provides a
 * grey image, FindContours provides contours and FindTransformECC provides a warp, because Add
 * appends blocks in run order. The second section checks refusals. These cover out-of-range stored
 * values, non-square median kernels, second images that don't match and missing prerequisites,
 * plus the fallback to the main image when no second image exists.
 */
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

/// <summary>
/// Blocks Abs to BoxFilter, each run through the pipeline after the blocks it needs.
/// </summary>
public class BlocksAbsToBoxFilterTests
{
    // ---- one test a block ----

    [Fact]
    public void AbsKeepsAnEightBitColourImageAsItIs()
    {
        using var studio = new Studio();
        // Square() is a 64x64 colour image, black with a white 32x32 square over columns and rows
        // 16 to 47. The BoundingRect, AddBorder and Blur assertions pin this down.
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("Abs");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(3, result.Image.Channels());
        // An infinity norm of 0 means no pixel differs at all, so Abs leaves unsigned 8-bit data
        // as it is.
        Assert.Equal(0, Cv2.Norm(input, result.Image, NormTypes.INF));
    }

    [Fact]
    public void AbsDiffGivesTheDistanceToTheSecondImage()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        using var second = Studio.Filled(Scalar.All(100));
        studio.AddSource(input);
        studio.AddSource(second, "SecondImageSource");
        studio.Add("AbsDiff");

        using var result = studio.Executor.ExecuteAll();

        // Inside the square |255 - 100| = 155; outside, on the black background, |0 - 100| = 100.
        Assert.Equal(155, result.Image.At<Vec3b>(32, 32).Item0);
        Assert.Equal(100, result.Image.At<Vec3b>(2, 2).Item0);
    }

    [Fact]
    public void AdaptiveThresholdInvertedMarksTheDarkSideOfAnEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("AdaptiveThreshold");
        studio.Set(block, "ThresholdType", AdaptiveThresholdTypeMode.BinaryInv);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(1, result.Image.Channels());
        // Column 15 is black, but its neighbourhood takes in the white square, so its local mean
        // lies above it and the inverted threshold marks it 255.
        Assert.Equal(255, result.Image.At<byte>(32, 15));
        // In flat areas, the black corner here and the white centre on the next check, the pixel
        // equals its neighbourhood mean, so the inverted output stays 0.
        Assert.Equal(0, result.Image.At<byte>(2, 2));
        Assert.Equal(0, result.Image.At<byte>(32, 32));
    }

    [Fact]
    public void AddSaturatesTheSumOfTwoImages()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        using var second = Studio.Filled(Scalar.All(100));
        studio.AddSource(input);
        studio.AddSource(second, "SecondImageSource");
        studio.Add("Add");

        using var result = studio.Executor.ExecuteAll();

        // White plus 100 would be 355, which saturates at 255 instead of wrapping; the black
        // background gives 0 + 100 = 100.
        Assert.Equal(255, result.Image.At<Vec3b>(32, 32).Item1);
        Assert.Equal(100, result.Image.At<Vec3b>(2, 2).Item1);
    }

    [Fact]
    public void AddBorderGrowsTheImageByItsMargins()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("AddBorder");
        // Only Top is set; the size check below shows the other three margins stay at a default of
        // 50.
        studio.Set(block, "Top", 5);
        studio.Set(block, "BorderValue", 200.0);

        using var result = studio.Executor.ExecuteAll();

        // Width 64 + 50 + 50 = 164 and height 64 + 5 + 50 = 119.
        Assert.Equal(new Size(64 + 50 + 50, 64 + 5 + 50), result.Image.Size());
        // Pixel (0,0) lies in the border; Item2 is the red channel in BGR order and carries the
        // BorderValue 200.
        Assert.Equal(200, result.Image.At<Vec3b>(0, 0).Item2);
        // The square's centre (32,32) moves down by the 5-pixel top margin and right by the
        // 50-pixel left margin.
        Assert.Equal(255, result.Image.At<Vec3b>(5 + 32, 50 + 32).Item2);
    }

    [Fact]
    public void AddScalarAddsItsValueToEveryPixel()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("AddScalar");
        studio.Set(block, "Value", 20.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(20, 20, 20), result.Image.At<Vec3b>(2, 2));
        // 255 + 20 saturates at 255, while the background gives 0 + 20.
        Assert.Equal(new Vec3b(255, 255, 255), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void AddWeightedBlendsWithTheSeededWeights()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(40));
        // Thickness -1 fills the rectangle, giving a 240 square on a 40 background for the
        // weighted blend.
        Cv2.Rectangle(input, new Rect(16, 16, 32, 32), Scalar.All(240), -1);
        using var second = Studio.Filled(Scalar.All(100));
        studio.AddSource(input);
        studio.AddSource(second, "SecondImageSource");
        studio.Add("AddWeighted");

        using var result = studio.Executor.ExecuteAll();

        // Alpha 0.5, Beta 0.5, Gamma 0: 240 * 0.5 + 100 * 0.5 = 170; 40 * 0.5 + 100 * 0.5 = 70.
        Assert.Equal(170, result.Image.At<Vec3b>(32, 32).Item0);
        Assert.Equal(70, result.Image.At<Vec3b>(2, 2).Item0);
    }

    [Fact]
    public void AlignImageMovesTheImageOntoTheSecondOneWithItsInterpolation()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        // Blurring turns the hard square into smooth gradients, which the ECC fit between the two
        // images follows.
        Cv2.GaussianBlur(input, input, new Size(9, 9), 3);
        // This 2x3 affine matrix is a pure translation: 3.3 pixels in x and 2 in y.
        using var shift = Mat.FromPixelData(2, 3, MatType.CV_32F, new float[] { 1, 0, 3.3f, 0, 1, 2 });
        using var second = new Mat();
        using var nearest = new Mat();
        Cv2.WarpAffine(input, second, shift, input.Size(), InterpolationFlags.Linear);
        // The same shift with nearest-neighbour sampling is what AlignImage should produce once
        // its Interpolation is set to Nearest.
        Cv2.WarpAffine(input, nearest, shift, input.Size(), InterpolationFlags.Nearest);
        studio.AddSource(input);
        studio.AddSource(second, "SecondImageSource");
        // FindTransformECC estimates the warp between the main and second image, and AlignImage
        // after it applies that warp to the main image.
        studio.Add("FindTransformECC");
        var block = studio.Add("AlignImage");
        studio.Set(block, "Interpolation", InterpolationFlags.Nearest);

        using var result = studio.Executor.ExecuteAll();

        // Comparing only the 48x48 inner region, rows and columns 8 to 55, keeps border filling
        // out of the comparison.
        var inner = new Rect(8, 8, 48, 48);
        using var expected = new Mat(nearest, inner);
        using var aligned = new Mat(result.Image, inner);
        // A tolerance of 1 allows for the estimated shift differing slightly from 3.3 and 2.
        Assert.True(Cv2.Norm(expected, aligned, NormTypes.INF) <= 1);
        // Pixels brought in from outside the image are filled white.
        Assert.Equal(255, result.Image.At<Vec3b>(0, 0).Item0);
    }

    [Fact]
    public void ApplyColorMapColoursAGreyImageWithTheChosenMap()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        // CvtColor with its default conversion makes the image single-channel, which ApplyColorMap
        // requires.
        studio.Add("CvtColor");
        var block = studio.Add("ApplyColorMap");
        studio.Set(block, "ColorMap", ColorMapMode.Autumn);

        using var result = studio.Executor.ExecuteAll();

        // Autumn runs from red (0) to yellow (255); BGR order.
        Assert.Equal(3, result.Image.Channels());
        Assert.Equal(new Vec3b(0, 0, 255), result.Image.At<Vec3b>(2, 2));
        Assert.Equal(new Vec3b(0, 255, 255), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void ApproxPolyDPLeavesFewPointsOfACircle()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(0));
        Cv2.Circle(input, new Point(32, 32), 20, Scalar.All(255), -1);
        studio.AddSource(input);
        studio.Add("CvtColor");
        var contours = studio.Add("FindContours");
        var block = studio.Add("ApproxPolyDP");
        // Epsilon is read as a distance in pixels here, so points within 3 pixels of the
        // simplified polygon are dropped.
        studio.Set(block, "EpsilonMode", ApproxPolyDPEpsilonMode.Pixels);
        studio.Set(block, "Epsilon", 3.0);

        int found;
        // ExecuteToBlock stops after FindContours, giving the circle's raw point count to compare
        // against the simplified one.
        using (var before = studio.Executor.ExecuteToBlock(contours.Id))
            found = before.Contours!.Contours[0].Length;
        using var result = studio.Executor.ExecuteAll();

        var polygon = Assert.Single(result.Contours!.Contours);
        // At least 4 points must remain and at most half of the raw count.
        Assert.InRange(polygon.Length, 4, found / 2);
        // The result text reports removed points ("удалено").
        Assert.Contains("удалено", result.ResultText);
    }

    [Fact]
    public void ArcLengthOfAnOpenSquareLeavesOutOneSide()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        var block = studio.Add("ArcLength");
        // Closed false measures the contour as an open chain, leaving out the side from the last
        // point back to the first.
        studio.Set(block, "Closed", false);

        using var result = studio.Executor.ExecuteAll();

        // The square's corners are 31 px apart: three sides of the open contour.
        Assert.Equal(93, result.ArcLengths!.GetLength(0), 3);
    }

    [Fact]
    public void BilateralFilterSmoothsNoiseAndKeepsTheEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        // A single speck of 30 on the black background, which the filter should soften but not
        // erase.
        input.Set(8, 8, new Vec3b(30, 30, 30));
        studio.AddSource(input);
        var block = studio.Add("BilateralFilter");
        studio.Set(block, "Diameter", 5);

        using var result = studio.Executor.ExecuteAll();

        // The speck ends strictly between the background 0 and its own 30.
        Assert.InRange(result.Image.At<Vec3b>(8, 8).Item0, (byte)1, (byte)29);
        // Columns 15 and 16 straddle the square's edge; each keeps close to its own level, so the
        // edge stays sharp.
        Assert.InRange(result.Image.At<Vec3b>(32, 15).Item0, (byte)0, (byte)5);
        Assert.InRange(result.Image.At<Vec3b>(32, 16).Item0, (byte)250, (byte)255);
    }

    [Theory]
    [InlineData("BitwiseAnd", 0, 255)]
    [InlineData("BitwiseOr", 255, 255)]
    [InlineData("BitwiseXor", 255, 0)]
    public void BitwiseBlocksCombineTheSquareWithAHalfMask(string blockType, byte leftOutside, byte leftInside)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        using var second = Studio.Filled(Scalar.All(0));
        // ColRange returns a view, so SetTo turns the left 32 columns of second white in place.
        using (var left = second.ColRange(0, 32))
            left.SetTo(Scalar.All(255));
        studio.AddSource(input);
        studio.AddSource(second, "SecondImageSource");
        studio.Add(blockType);

        using var result = studio.Executor.ExecuteAll();

        // At (2,2) the input is black and the second image white: AND 0, OR 255, XOR 255.
        Assert.Equal(leftOutside, result.Image.At<Vec3b>(2, 2).Item0);
        // At (32,20) both are white: AND 255, OR 255, XOR 0.
        Assert.Equal(leftInside, result.Image.At<Vec3b>(32, 20).Item0);
        // Right half: the square alone.
        Assert.Equal(blockType == "BitwiseAnd" ? 0 : 255, result.Image.At<Vec3b>(32, 40).Item0);
    }

    [Fact]
    public void BitwiseNotInvertsTheImage()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("BitwiseNot");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(255, 255, 255), result.Image.At<Vec3b>(2, 2));
        Assert.Equal(new Vec3b(0, 0, 0), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void BlurAverageSpreadsTheEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Blur");
        studio.Set(block, "BlurType", BlurTypeMode.Average);
        studio.Set(block, "KernelWidth", 3);
        studio.Set(block, "KernelHeight", 3);

        using var result = studio.Executor.ExecuteAll();

        // Three of the nine pixels around the first dark column are white: 255 * 3 / 9 = 85.
        Assert.Equal(85, result.Image.At<Vec3b>(32, 15).Item0);
        // Column 14's 3x3 window spans columns 13 to 15, all black, so it stays 0.
        Assert.Equal(0, result.Image.At<Vec3b>(32, 14).Item0);
    }

    [Fact]
    public void BoundingRectFramesTheSquare()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        studio.Add("BoundingRect");

        using var result = studio.Executor.ExecuteAll();

        // Assert.Single also requires that exactly one contour was found.
        Assert.Equal(new Rect(16, 16, 32, 32), Assert.Single(result.BoundingRects!.Rectangles));
    }

    [Fact]
    public void BoxFilterWithoutNormalizingSumsTheWindow()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(10));
        studio.AddSource(input);
        var block = studio.Add("BoxFilter");
        studio.Set(block, "Normalize", false);
        // Kernel height stays at its default. The sum 4 * 3 * 10 = 120 shows that the default is
        // 3.
        studio.Set(block, "KernelWidth", 4);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(3, result.Image.Channels());
        Assert.Equal(4 * 3 * 10, result.Image.At<Vec3b>(32, 32).Item0);

        // A 16-bit image keeps its depth, so its sums go past 255.
        using var deep = new Mat(8, 8, MatType.CV_16UC1, Scalar.All(1000));
        // Calls the executor directly with the block's stored parameters, bypassing the pipeline,
        // so a 16-bit single-channel image can be passed in.
        using var deepSum = new BoxFilterExecutor().Execute(deep, block, studio.Manager);
        // 12000 would overflow a byte, but it fits an unsigned short.
        Assert.Equal(4 * 3 * 1000, deepSum.At<ushort>(4, 4));
    }

    // ---- rules the blocks rest on ----

    [Theory]
    [InlineData("AdaptiveThreshold", "BlockSize", 4, "BlockSize должен быть нечётным")]
    [InlineData("AddBorder", "Top", -5, "Размер поля должен быть от 0 до 100000")]
    [InlineData("Blur", "KernelHeight", 0, "Высота ядра должна быть больше нуля")]
    [InlineData("BoxFilter", "KernelWidth", 1000, "ширина ядра не должна превышать 999")]
    public void StoredValuesOutOfRangeStopTheRunWithAMessage(string blockType, string parameter, object value, string message)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add(blockType);
        // The value goes straight into the manager's parameter store. The test expects the run,
        // not the store, to reject it.
        studio.Manager.SetBlockParameter(block.Id, parameter, value);

        var error = Record.Exception(() => studio.Executor.ExecuteAll());

        // Either exception type is accepted; the exception text is printed if the check fails.
        Assert.True(error is ArgumentException or InvalidOperationException, error?.ToString());
        Assert.Contains(message, error!.Message);
    }

    [Fact]
    public void MedianBlurNeedsASquareKernel()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Blur");
        studio.Set(block, "BlurType", BlurTypeMode.Median);
        // Only the height is set to 3, so the kernel is no longer square; median blur takes one
        // aperture size, and the run is refused.
        studio.Set(block, "KernelHeight", 3);

        var error = Assert.Throws<ArgumentException>(() => studio.Executor.ExecuteAll());

        Assert.Contains("Median", error.Message);
    }

    [Theory]
    [InlineData("AbsDiff", 0)]
    [InlineData("Add", 200)]
    [InlineData("AddWeighted", 100)]
    [InlineData("BitwiseAnd", 100)]
    [InlineData("BitwiseOr", 100)]
    [InlineData("BitwiseXor", 0)]
    public void TwoImageBlocksUseTheMainImageWhenThereIsNoSecond(string blockType, byte expected)
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(100));
        studio.AddSource(input);
        studio.Add(blockType);

        using var result = studio.Executor.ExecuteAll();

        // Each block pairs the 100 image with itself: AbsDiff 0, Add 200, AddWeighted 50 + 50 =
        // 100, AND and OR 100, XOR 0.
        Assert.Equal(expected, result.Image.At<Vec3b>(10, 10).Item0);
        // The result text must begin with the note that the second image is missing.
        Assert.StartsWith("Второе изображение отсутствует", result.ResultText);
    }

    [Fact]
    public void TwoImageBlocksRefuseASecondImageOfAnotherSizeOrChannelCount()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        // Square(32) gives a smaller image, so AbsDiff's size check ("размеры") fails first.
        using var smaller = Studio.Square(32);
        studio.AddSource(input);
        var second = studio.AddSource(smaller, "SecondImageSource");
        studio.Add("AbsDiff");

        var sizeError = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        Assert.Contains("размеры", sizeError.Message);

        // Choose points the second source at the full-size input, so the size check passes.
        studio.Choose(second, input);
        var grey = studio.Add("CvtColor");
        // Moving CvtColor above AbsDiff makes the main image grey while the second stays colour.
        // The run then fails on the type check ("типы").
        studio.Manager.MoveBlockUp(grey.Id);

        var typeError = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        Assert.Contains("типы", typeError.Message);
    }

    [Theory]
    [InlineData("ApplyColorMap", "одноканальное")]
    [InlineData("AlignImage", "FindTransformECC")]
    [InlineData("ApproxPolyDP", "FindContours")]
    [InlineData("ArcLength", "FindContours")]
    [InlineData("BoundingRect", "FindContours")]
    public void BlocksRefuseToRunWithoutWhatTheyWorkOn(string blockType, string hint)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add(blockType);

        var error = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());

        // Each hint is either "single-channel" for ApplyColorMap or the name of the block that
        // must come earlier.
        Assert.Contains(hint, error.Message);
    }
}
