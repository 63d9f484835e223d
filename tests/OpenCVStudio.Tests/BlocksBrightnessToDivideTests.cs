/*
 * Tests the blocks from BrightnessContrast to Divide, each built as a Studio pipeline from one or
 * two source images. A test appends blocks by type name and sets their parameters. It runs
 * ExecuteAll and checks pixels, sizes, contour data or result text. Contour blocks follow CvtColor
 * and FindContours, and Demosaicing follows CvtColor, so that each gets the grey image or contours
 * it needs. The tests for CLAHE and BoxFilter call an executor directly to feed 16-bit images. The
 * final tests check refusals: bad contour parameters, missing FindContours and inputs with the
 * wrong channel count, using the AssertRunRefused helper and the UShape image.
 */
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

/// <summary>
/// Blocks BrightnessContrast to Divide, each run through the pipeline after a source image.
/// </summary>
public class BlocksBrightnessToDivideTests
{
    [Fact]
    public void BrightnessContrastAddsTheBrightnessToEveryPixel()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(100, 100, 100));
        studio.AddSource(input);
        studio.Set(studio.Add("BrightnessContrast"), "Brightness", 50.0);

        using var result = studio.Executor.ExecuteAll();

        // 100 + 50 = 150 in every channel, with contrast left at its default.
        Assert.Equal(new Vec3b(150, 150, 150), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void CannyFindsTheEdgeOfTheSquare()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Canny"), "Threshold1", 100.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(1, result.Image.Channels());
        Assert.Equal(0, result.Image.At<byte>(32, 32));
        Assert.Equal(0, result.Image.At<byte>(32, 5));
        // Columns 14 to 17 straddle the square's left edge at 16; at least one of them carries the
        // edge.
        Assert.Contains((byte)255, Enumerable.Range(14, 4).Select(x => result.Image.At<byte>(32, x)));
    }

    [Fact]
    public void ChannelSelectorHandsOnTheChosenChannelOfEachImage()
    {
        using var studio = new Studio();
        using var first = Studio.Filled(new Scalar(10, 20, 200));
        using var second = Studio.Filled(new Scalar(50, 60, 70));
        studio.AddSource(first);
        studio.AddSource(second, "SecondImageSource");
        var selector = studio.Add("ChannelSelector");
        studio.Set(selector, "FirstChannel", ChannelSelectionMode.Red);
        studio.Set(selector, "SecondChannel", ChannelSelectionMode.Blue);
        // ChannelSelector comes before Divide, so Divide receives a single channel from each
        // image.
        studio.Add("Divide");

        using var result = studio.Executor.ExecuteAll();

        // Red of the first (200) divided by blue of the second (50).
        Assert.Equal(1, result.Image.Channels());
        Assert.Equal(4, result.Image.At<byte>(5, 5));
    }

    [Fact]
    public void ClaheStretchesALowContrastImage()
    {
        using var studio = new Studio();
        using var input = new Mat(64, 64, MatType.CV_8UC3);
        for (int x = 0; x < 64; x++)
        {
            using var column = input.ColRange(x, x + 1);
            // Integer division gives 100 + x / 4, a ramp from 100 at x = 0 to 115 at x = 63.
            column.SetTo(Scalar.All(100 + x / 4));
        }

        studio.AddSource(input);
        var clahe = studio.Add("CLAHE");
        studio.Set(clahe, "ClipLimit", 40.0);

        using var result = studio.Executor.ExecuteAll();

        // The input spans 100 to 115; CLAHE spreads it at least three times as wide.
        Assert.Equal(1, result.Image.Channels());
        result.Image.MinMaxLoc(out double low, out double high);
        // 45 is three times the input span of 15.
        Assert.True(high - low > 45, $"{low}..{high}");

        // The same picture in 16 bits (10000 to 11500), in colour and in grey, is brought to bytes
        // by its range instead of saturating at 255.
        using var deep = new Mat();
        // Scale 100 turns the ramp into 10000 to 11500.
        input.ConvertTo(deep, MatType.CV_16U, 100);
        using var deepGrey = deep.CvtColor(ColorConversionCodes.BGR2GRAY);
        foreach (var image in new[] { deep, deepGrey })
        {
            // Calls the executor directly with the block's stored parameters, bypassing the
            // pipeline, so each 16-bit image can be passed in.
            using var equalized = new ClaheExecutor().Execute(image, clahe, studio.Manager);
            equalized.MinMaxLoc(out low, out high);
            Assert.True(high - low > 45, $"{image.Channels()} channels: {low}..{high}");
        }
    }

    [Fact]
    public void ColorChannelGivesTheValueChannelOfHsv()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(40, 120, 200));
        studio.AddSource(input);
        var block = studio.Add("ColorChannel");
        studio.Set(block, "ColorSpace", ColorSpaceMode.HSV);
        studio.Set(block, "Channel", 2);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(1, result.Image.Channels());
        // HSV's value channel is the largest of B, G and R: max(40, 120, 200) = 200.
        Assert.Equal(200, result.Image.At<byte>(5, 5));
    }

    [Fact]
    public void CompareScalarMarksThePixelsThatHoldTheComparison()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("CompareScalar"), "Operation", CompareOperation.Less);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(255, 255, 255), result.Image.At<Vec3b>(5, 5));
        // Under the default comparison value the black background (0) counts as less and marks
        // 255, while the white square (255) does not.
        Assert.Equal(new Vec3b(0, 0, 0), result.Image.At<Vec3b>(32, 32));
    }

    [Fact]
    public void ContourAreaMeasuresTheFoundContour()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        studio.Set(studio.Add("ContourArea"), "Oriented", true);

        using var result = studio.Executor.ExecuteAll();

        // The white square spans 32 pixels; its contour runs through the centres of its edge pixels,
        // and FindContours walks an outer contour so that its oriented area is negative.
        Assert.Equal(1, result.ContourAreas!.Count);
        // 31 x 31 = 961, negated by the contour's orientation.
        Assert.Equal(-961.0, result.ContourAreas.GetArea(0));
    }

    [Fact]
    public void ContourFilterDropsTheSmallContour()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(0));
        input[new Rect(4, 4, 30, 30)].SetTo(Scalar.All(255));
        // The large square's area of about 29 x 29 = 841 passes the 200 minimum; the small one's 5
        // x 5 = 25 does not.
        input[new Rect(50, 50, 6, 6)].SetTo(Scalar.All(255));
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        var filter = studio.Add("ContourFilter");
        studio.Set(filter, "MinimumArea", 200.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(1, result.Contours!.Count);
        Assert.Equal(new Rect(4, 4, 30, 30), Cv2.BoundingRect(result.Contours.Contours[0]));
    }

    [Fact]
    public void ConvertScaleAbsScalesThePixels()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(100, 100, 100));
        studio.AddSource(input);
        studio.Set(studio.Add("ConvertScaleAbs"), "Alpha", 2.0);

        using var result = studio.Executor.ExecuteAll();

        // 100 x 2 = 200.
        Assert.Equal(new Vec3b(200, 200, 200), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void ConvexHullReplacesAConcaveContourWithItsHull()
    {
        using var studio = new Studio();
        using var input = UShape();
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        // MinArea 10 lies below the U's area, so the hull replaces the contour.
        studio.Set(studio.Add("ConvexHull"), "MinArea", 10.0);

        using var result = studio.Executor.ExecuteAll();

        var hull = result.Contours!.Contours[0];
        Assert.Equal(4, hull.Length);
        // The hull's corners are those of the U's outer rectangle, columns and rows 10 to 50.
        Assert.Equal(new Rect(10, 10, 41, 41), Cv2.BoundingRect(hull));
        // The text reports 4 points ("точек") for contour 0.
        Assert.Contains("Контур 0: точек = 4", result.ResultText);
    }

    [Fact]
    public void ConvexHullKeepsTheContourOfASmallerAreaThanTheMinimum()
    {
        using var studio = new Studio();
        using var input = UShape();
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        // The U fits in 41 x 41 = 1681 pixels, well below 5000, so the hull is skipped
        // ("пропущен") and the contour keeps its points.
        studio.Set(studio.Add("ConvexHull"), "MinArea", 5000.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.True(result.Contours!.Contours[0].Length > 4);
        Assert.Contains("Контур 0: пропущен", result.ResultText);
    }

    [Fact]
    public void CopyMakeBorderPadsWithTheGivenLevel()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("CopyMakeBorder");
        studio.Set(block, "Top", 5);
        studio.Set(block, "Value", 128);

        using var result = studio.Executor.ExecuteAll();

        // Width 64 + 10 + 10 = 84 and height 64 + 5 + 10 = 79, so the margins other than Top
        // default to 10.
        Assert.Equal(new OpenCvSharp.Size(84, 79), result.Image.Size());
        // Row 0 lies in the 5-pixel top border.
        Assert.Equal(new Vec3b(128, 128, 128), result.Image.At<Vec3b>(0, 40));
    }

    [Fact]
    public void CropCutsOutTheRegion()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Crop");
        studio.Set(block, "X", 16);
        studio.Set(block, "Y", 16);
        studio.Set(block, "Width", 32);
        studio.Set(block, "Height", 32);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new OpenCvSharp.Size(32, 32), result.Image.Size());
        // Every pixel of the cut lies in the white square, so all 32 x 32 are non-zero.
        Assert.Equal(32 * 32, Cv2.CountNonZero(result.Image.CvtColor(ColorConversionCodes.BGR2GRAY)));
    }

    [Fact]
    public void CropClampsARegionBeyondTheImageOnlyWhenAskedTo()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Crop");
        studio.Set(block, "X", 100);

        using (var clamped = studio.Executor.ExecuteAll())
        {
            // X 100 lies beyond the 64 columns; with clamping on, the region shrinks to one
            // full-height column.
            Assert.Equal(new OpenCvSharp.Size(1, 64), clamped.Image.Size());
        }

        studio.Set(block, "ClampToImage", false);
        Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
    }

    [Fact]
    public void CvtColorConvertsToHsv()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(new Scalar(255, 0, 0));
        studio.AddSource(input);
        studio.Set(studio.Add("CvtColor"), "ConversionMode", ColorConversionMode.BgrToHsv);

        using var result = studio.Executor.ExecuteAll();

        // Pure blue is 240 degrees, stored as 120 in 8-bit OpenCV hue, with saturation and value
        // 255.
        Assert.Equal(new Vec3b(120, 255, 255), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void DemosaicingRebuildsTheColourOfABayerMosaic()
    {
        using var studio = new Studio();
        using var input = new Mat(16, 16, MatType.CV_8UC3);
        for (int y = 0; y < 16; y++)
        {
            for (int x = 0; x < 16; x++)
            {
                // RGGB: red, green / green, blue.
                byte value = (y % 2, x % 2) switch { (0, 0) => 200, (1, 1) => 40, _ => 120 };
                // All three channels get the same value, so the grey image made by CvtColor keeps
                // the mosaic values.
                input.Set(y, x, new Vec3b(value, value, value));
            }
        }

        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Set(studio.Add("Demosaicing"), "Algorithm", DemosaicingAlgorithm.Bilinear);

        using var result = studio.Executor.ExecuteAll();

        // The mosaic is uniform, so bilinear demosaicing yields blue 40, green 120 and red 200 in
        // BGR order.
        Assert.Equal(new Vec3b(40, 120, 200), result.Image.At<Vec3b>(8, 8));
    }

    [Fact]
    public void DilateGrowsTheWhiteSquare()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add("Dilate");
        studio.Set(block, "KernelWidth", 5);

        using var result = studio.Executor.ExecuteAll();

        // A width of 5 spreads the edge at column 16 by two columns, to 14 but not to 13.
        Assert.Equal(255, result.Image.At<Vec3b>(32, 14).Item0);
        Assert.Equal(0, result.Image.At<Vec3b>(32, 13).Item0);
        // Row 14 stays black, so the kernel height at its default spreads less than the width.
        Assert.Equal(0, result.Image.At<Vec3b>(14, 32).Item0);
    }

    [Fact]
    public void DivideDividesTheFirstImageByTheSecond()
    {
        using var studio = new Studio();
        using var first = Studio.Filled(new Scalar(200, 100, 30));
        using var second = Studio.Filled(new Scalar(50, 3, 0));
        studio.AddSource(first);
        studio.AddSource(second, "SecondImageSource");
        studio.Add("Divide");

        using var result = studio.Executor.ExecuteAll();

        // 200 / 50 = 4, 100 / 3 rounds to 33, and OpenCV division by zero gives 0.
        Assert.Equal(new Vec3b(4, 33, 0), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void TwoImageBlocksWithoutASecondImageUseTheMainImage()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("Divide");

        using var result = studio.Executor.ExecuteAll();

        // With no second image the input divides by itself: 255 / 255 = 1 and 0 / 0 = 0.
        Assert.Equal(new Vec3b(1, 1, 1), result.Image.At<Vec3b>(32, 32));
        Assert.Equal(new Vec3b(0, 0, 0), result.Image.At<Vec3b>(5, 5));
        Assert.Contains("Второе изображение отсутствует", result.ResultText);
    }

    [Fact]
    public void RunsRefuseParametersTheExecutorCannotUse()
    {
        using var studio = new Studio();
        using var input = UShape();
        studio.AddSource(input);
        studio.Add("CvtColor");
        studio.Add("FindContours");
        var hull = studio.Add("ConvexHull");

        studio.Set(hull, "ContourIndex", 1);
        // The U has only contour 0, so index 1 is refused with "не существует" ("does not exist").
        Assert.Contains("не существует", Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll()).Message);

        studio.Set(hull, "ContourIndex", -2);
        Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());

        studio.Set(hull, "ContourIndex", 0);
        studio.Set(hull, "MinArea", -1.0);
        Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
    }

    [Fact]
    public void ContourBlocksNeedFindContoursBeforeThem()
    {
        // Each type gets its own Studio with no FindContours before the block.
        foreach (var type in new[] { "ContourArea", "ContourFilter", "ConvexHull" })
        {
            using var studio = new Studio();
            using var input = Studio.Square();
            studio.AddSource(input);
            studio.Add(type);

            Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        }
    }

    [Fact]
    public void InputsOfAnotherChannelCountAreRefused()
    {
        // A colour image where one channel is needed, and a gray one where three are.
        AssertRunRefused("Demosaicing");
        // A colour image fails the Demosaicing and GrayToBgr checks, which need one channel; the
        // grey image fed to ChannelSelector fails because it needs three.
        AssertRunRefused("CvtColor", ("ConversionMode", ColorConversionMode.GrayToBgr));
        AssertRunRefused("ChannelSelector", ("FirstChannel", ChannelSelectionMode.Red), gray: true);
    }

    private static void AssertRunRefused(string blockType, (string Name, object Value)? parameter = null, bool gray = false)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        // Adding CvtColor first makes the input grey.
        if (gray)
        {
            studio.Add("CvtColor");
        }

        var block = studio.Add(blockType);
        if (parameter is { } p)
        {
            studio.Set(block, p.Name, p.Value);
        }

        Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
    }

    /// <summary>
    /// A white U on black: its contour has eight corners, its convex hull four.
    /// </summary>
    private static Mat UShape()
    {
        var image = Studio.Filled(Scalar.All(0));
        image[new Rect(10, 10, 41, 41)].SetTo(Scalar.All(255));
        // The cut blackens columns 20 to 40 over rows 10 to 40, leaving two 10-wide arms and a
        // 10-row base that is open at the top.
        image[new Rect(20, 10, 21, 31)].SetTo(Scalar.All(0));
        return image;
    }
}
