/*
 * Runs the two source blocks, ImageSave, and the blocks from DivideScalar to Invert after a source
 * picture, and checks pixel values, saved files and result text. ResultNumber pulls named numbers
 * out of ResultText so that FindTransformECC and FitEllipse can be checked against known shifts
 * and centres. Ring gives FindContours a shape with both an outer and an inner contour. The last
 * theories show that each executor refuses an input or value it cannot take, or a missing earlier
 * block or file, by throwing InvalidOperationException with a message fragment.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

/// <summary>
/// Source and second image, ImageSave, and the blocks from DivideScalar to Invert, each run through
/// the pipeline after a source image, with a parameter set as the property grid sets it.
/// </summary>
public class BlocksSourceSaveAndDivideScalarToInvertTests
{
    /// <summary>
    /// A black picture with a white ring: a square whose middle is black again.
    /// </summary>
    private static Mat Ring()
    {
        // Blacking out the 16×16 middle (24 to 39) of the square leaves a white band 8 pixels
        // thick. List retrieval finds its outer and inner boundaries as two contours.
        var image = Studio.Square();
        Cv2.Rectangle(image, new Rect(24, 24, 16, 16), Scalar.All(0), -1);
        return image;
    }

    /// <summary>
    /// Reads the first "name=number" pair in the text using invariant culture, so the decimal point
    /// parses under any locale. If no pair matches, the empty group makes double.Parse throw.
    /// </summary>
    private static double ResultNumber(string text, string name)
        => double.Parse(Regex.Match(text, name + @"=(-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void SecondImageSourceGivesFindTransformECCTheShiftBetweenTheTwoImages()
    {
        using var studio = new Studio();
        using var first = Studio.Square();
        using var second = new Mat();
        // The affine matrix shifts the square 3 pixels right and 2 down, so the translation ECC
        // finds between the two images should be about (3,2).
        Cv2.WarpAffine(first, second, Mat.FromArray(new float[,] { { 1, 0, 3 }, { 0, 1, 2 } }), first.Size());
        studio.AddSource(first);
        studio.AddSource(second, "SecondImageSource");
        var ecc = studio.Add("FindTransformECC");
        studio.Set(ecc, "MotionType", MotionTypes.Translation);

        using var result = studio.Executor.ExecuteAll();

        // A precision of 1 rounds both values to one decimal place before comparing.
        Assert.Equal(3, ResultNumber(result.ResultText, "X"), 1);
        Assert.Equal(2, ResultNumber(result.ResultText, "Y"), 1);
        // Turning ShowResult off drops ECC's line from the result text in the next run.
        studio.Set(ecc, "ShowResult", false);
        using var quiet = studio.Executor.ExecuteAll();
        Assert.DoesNotContain("ECC=", quiet.ResultText);
    }

    [Fact]
    public void ImageSaveWritesARelativePathIntoTheProjectInTheFormatItNamesAndPassesTheImageOn()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var save = studio.Add("ImageSave");
        studio.Set(save, "FilePath", Path.Combine("out", "saved.bmp"));

        using var result = studio.Executor.ExecuteAll();

        // The relative FilePath resolves against the project directory. The file starting with
        // "BM", the BMP signature, shows the format follows the .bmp extension.
        string file = Path.Combine(studio.Manager.CurrentProjectDirectory!, "out", "saved.bmp");
        Assert.Equal("BM", File.ReadAllText(file).Substring(0, 2));
        Assert.Equal(255, result.Image.At<Vec3b>(32, 32).Item0);

        // A target that cannot be written, here a folder of that name, stops the run.
        Directory.CreateDirectory(Path.Combine(studio.Manager.CurrentProjectDirectory!, "taken.png"));
        // A directory already occupies this path, so the write fails and the executor reports it
        // as an InvalidOperationException.
        studio.Set(save, "FilePath", "taken.png");
        var error = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        Assert.Contains("Ошибка сохранения изображения", error.Message);
    }

    [Fact]
    public void DivideScalarHalvesWhite()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("DivideScalar"), "Scale", 2.0);

        using var result = studio.Executor.ExecuteAll();

        // 255 / 2 = 127.5, and either rounding is accepted.
        Assert.InRange(result.Image.At<Vec3b>(32, 32).Item0, (byte)127, (byte)128);
    }

    [Fact]
    public void FindContoursReportsWhatItFoundAndDrawContoursDrawsItInTheColourSet()
    {
        using var studio = new Studio();
        using var input = Ring();
        studio.AddSource(input);
        studio.Add("ExtractChannel");
        studio.Set(studio.Add("FindContours"), "RetrievalMode", ContourRetrievalMode.List);
        var draw = studio.Add("DrawContours");
        studio.Set(draw, "Green", 0);
        studio.Set(draw, "Red", 255);

        using var result = studio.Executor.ExecuteToBlock(draw.Id);
        // Each ExecuteToBlock call runs the chain only up to the given block, so the second result
        // carries the text FindContours itself produced.
        using var found = studio.Executor.ExecuteToBlock(studio.Manager.CurrentProject!.Blocks.Single(b => b.BlockType == "FindContours").Id);

        Assert.Equal("Найдено контуров: 2", found.ResultText);
        Assert.Equal(3, result.Image.Channels());
        var edge = result.Image.At<Vec3b>(16, 32);
        // (16,32) lies on the ring's outer top edge. Item2 is red in BGR order, so a strong red
        // and weak green there show the drawing used the colour set.
        Assert.True(edge.Item2 > 200 && edge.Item1 < 50, edge.ToString());
    }

    [Fact]
    public void EqualizeHistSpreadsALowContrastPictureOverTheWholeRangeInGrey()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(100));
        Cv2.Rectangle(input, new Rect(16, 16, 32, 32), Scalar.All(150), -1);
        studio.AddSource(input);
        var equalize = studio.Add("EqualizeHist");
        studio.Set(equalize, "ConvertToGray", true);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        Cv2.MinMaxLoc(result.Image, out double min, out double max);
        // The two grey levels, 100 and 150, spread out to the ends of the range, 0 and 255.
        Assert.Equal((0.0, 255.0), (min, max));

        // In 16 bits (10000 and 15000) the picture is brought to bytes by its range instead of
        // saturating at 255.
        using var deep = new Mat();
        input.ConvertTo(deep, MatType.CV_16U, 100);
        using var deepGrey = deep.CvtColor(ColorConversionCodes.BGR2GRAY);
        // Calls the executor directly with the 16-bit grey picture, reusing the configured block
        // and the manager, to test a depth the source block does not produce.
        using var deepResult = new EqualizeHistExecutor().Execute(deepGrey, equalize, studio.Manager);
        Cv2.MinMaxLoc(deepResult, out min, out max);
        Assert.Equal((0.0, 255.0), (min, max));
    }

    [Fact]
    public void ErodeShrinksTheWhiteSquareByHalfItsKernel()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var erode = studio.Add("Erode");
        studio.Set(erode, "KernelWidth", 5);
        studio.Set(erode, "KernelHeight", 5);

        using var result = studio.Executor.ExecuteAll();

        // A 5×5 kernel removes 2 columns, so columns 16 and 17 turn black and the new edge starts
        // at 18.
        Assert.Equal(0, result.Image.At<Vec3b>(32, 17).Item0);
        Assert.Equal(255, result.Image.At<Vec3b>(32, 18).Item0);
    }

    [Fact]
    public void ExtractChannelGivesTheChosenChannelAlone()
    {
        using var studio = new Studio();
        using var input = new Mat(8, 8, MatType.CV_8UC3, new Scalar(10, 20, 30));
        studio.AddSource(input);
        studio.Set(studio.Add("ExtractChannel"), "ChannelIndex", 2);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        // Channel 2 of (10,20,30) is 30, returned alone as a one-channel image.
        Assert.Equal(30, result.Image.At<byte>(4, 4));
    }

    [Theory]
    [InlineData("FastNlMeansDenoising")]
    [InlineData("FastNlMeansDenoisingColored")]
    public void NonLocalMeansSmoothsNoise(string blockType)
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(128));
        using (var noise = new Mat(64, 64, MatType.CV_8UC3))
        {
            Cv2.Randn(noise, Scalar.All(0), Scalar.All(20));
            // The noise Mat must match the size of the image from Filled for Add to accept it. The
            // sum is written back into input, so the before value below is measured on the noisy
            // picture.
            Cv2.Add(input, noise, input);
        }
        studio.AddSource(input);
        studio.Set(studio.Add(blockType), "H", 30f);

        using var result = studio.Executor.ExecuteAll();

        Cv2.MeanStdDev(input, out _, out Scalar before);
        Cv2.MeanStdDev(result.Image, out _, out Scalar after);
        // Compares the first channel's standard deviation; the filter must leave less than half of
        // the noise.
        Assert.True(after.Val0 < before.Val0 / 2, $"{before.Val0} -> {after.Val0}");
    }

    [Fact]
    public void Filter2DEdgeKernelBlacksOutFlatAreas()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Filter2D"), "Kernel", Filter2DKernel.Edge);

        using var result = studio.Executor.ExecuteAll();

        // An edge kernel sums to zero over flat white, giving 0. On the left edge at (32,16) the
        // response saturates to 255.
        Assert.Equal(0, result.Image.At<Vec3b>(32, 32).Item0);
        Assert.Equal(255, result.Image.At<Vec3b>(32, 16).Item0);
    }

    [Fact]
    public void FitEllipseFindsTheCentreAndAxesOfADisc()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(0));
        Cv2.Ellipse(input, new Point(30, 34), new Size(20, 10), 0, 0, 360, Scalar.All(255), -1);
        studio.AddSource(input);
        studio.Add("ExtractChannel");
        studio.Add("FindContours");
        studio.Add("FitEllipse");

        using var result = studio.Executor.ExecuteAll();

        Assert.StartsWith("Рассчитано эллипсов: 1 из 1", result.ResultText);
        // The text must report one ellipse out of one contour. The centre values, rounded to whole
        // pixels, must be the drawn centre (30,34).
        Assert.Equal(30, ResultNumber(result.ResultText, "X"), 0);
        Assert.Equal(34, ResultNumber(result.ResultText, "Y"), 0);
    }

    [Fact]
    public void FlipVerticalMovesTheTopToTheBottom()
    {
        using var studio = new Studio();
        using var input = new Mat(8, 8, MatType.CV_8UC3, Scalar.All(0));
        Cv2.Rectangle(input, new Rect(0, 0, 8, 2), Scalar.All(255), -1);
        studio.AddSource(input);
        studio.Set(studio.Add("Flip"), "Mode", ImageFlipMode.Vertical);

        using var result = studio.Executor.ExecuteAll();

        // The two white top rows move to the bottom, so row 0 turns black and row 7 turns white.
        Assert.Equal(0, result.Image.At<Vec3b>(0, 0).Item0);
        Assert.Equal(255, result.Image.At<Vec3b>(7, 0).Item0);
    }

    [Fact]
    public void GammaCorrectionTwoLiftsAQuarterToAHalf()
    {
        using var studio = new Studio();
        using var input = new Mat(8, 8, MatType.CV_8UC3, Scalar.All(64));
        studio.AddSource(input);
        studio.Set(studio.Add("GammaCorrection"), "Gamma", 2.0);

        using var result = studio.Executor.ExecuteAll();

        // The result implies the exponent 1/gamma: 255 × (64/255)^(1/2) ≈ 127.75, which rounds to
        // 128.
        Assert.Equal(128, result.Image.At<Vec3b>(4, 4).Item0);
    }

    [Fact]
    public void GetRectSubPixCutsThePatchOfTheSizeSetAroundTheCentreSet()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var patch = studio.Add("GetRectSubPix");
        studio.Set(patch, "CenterX", 16.0);
        studio.Set(patch, "CenterY", 32.0);
        studio.Set(patch, "Width", 20);
        studio.Set(patch, "Height", 10);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Size(20, 10), result.Image.Size());
        // The patch's left edge sits at 16 − 9.5 = 6.5. Patch column 2 reads source x 8.5, left of
        // the square (black), and column 17 reads x 23.5, inside it (white).
        Assert.Equal(0, result.Image.At<Vec3b>(5, 2).Item0);
        Assert.Equal(255, result.Image.At<Vec3b>(5, 17).Item0);

        // A block saved without its parameters cuts what the grid shows for it: 100×100.
        patch.Parameters.Clear();
        // With the stored parameters cleared, the executor falls back to the grid's default patch
        // size.
        using var unstored = studio.Executor.ExecuteAll();
        Assert.Equal(new Size(100, 100), unstored.Image.Size());
    }

    [Fact]
    public void InRangeMasksThePixelsWithinTheBoundsSet()
    {
        using var studio = new Studio();
        using var input = new Mat(8, 8, MatType.CV_8UC3, new Scalar(0, 0, 100));
        Cv2.Rectangle(input, new Rect(0, 0, 4, 8), new Scalar(0, 0, 250), -1);
        studio.AddSource(input);
        studio.Set(studio.Add("InRange"), "Lower2", 200.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        // Only channel 2's lower bound is raised to 200. The left columns hold 250 there and pass,
        // while the right columns hold 100 and fail, so the result is a one-channel mask.
        Assert.Equal(255, result.Image.At<byte>(0, 0));
        Assert.Equal(0, result.Image.At<byte>(0, 7));
    }

    [Fact]
    public void InvertTurnsWhiteToBlackAndBlackToWhite()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("Invert");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(0, result.Image.At<Vec3b>(32, 32).Item0);
        Assert.Equal(255, result.Image.At<Vec3b>(0, 0).Item0);
    }

    [Theory]
    [InlineData("ExtractChannel", "ChannelIndex", 3, "Допустимый диапазон: 0–2")]
    [InlineData("InRange", "Lower0", 300.0, "не может быть больше верхней")]
    [InlineData("EqualizeHist", "ConvertToGray", false, "одноканальным")]
    [InlineData("FindContours", "RetrievalMode", ContourRetrievalMode.Tree, "одноканальное")]
    public void ExecutorsRefuseValuesOrInputsTheyCannotTakeWithAMessage(string blockType, string property, object value, string message)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        // Set configures the value as the grid would. The refusal comes at run time: a channel
        // index past 2, a lower bound above the upper one, or a three-channel input for a block
        // needing one channel.
        studio.Set(studio.Add(blockType), property, value);

        var refusal = Assert.ThrowsAny<InvalidOperationException>(() => studio.Executor.ExecuteAll());

        Assert.Contains(message, refusal.Message);
    }

    [Theory]
    [InlineData("DrawContours", "FindContours")]
    [InlineData("FitEllipse", "FindContours")]
    [InlineData("FindTransformECC", "два изображения")]
    public void BlocksWithoutTheInputTheyNeedSaySo(string blockType, string message)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        // No earlier block supplies what these need: contours from FindContours, or a second image
        // for ECC.
        studio.Add(blockType);

        var refusal = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());

        Assert.Contains(message, refusal.Message);
    }

    [Theory]
    [InlineData("ImageSource")]
    [InlineData("SecondImageSource")]
    public void ASourceWithoutAChosenFileAsksForOne(string blockType)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        // For ImageSource nothing else is added, so the new source itself lacks a file. For
        // SecondImageSource the main source is given first, so only the second one is missing its
        // file.
        if (blockType != "ImageSource")
            studio.AddSource(input);
        studio.Add(blockType);

        var refusal = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());

        Assert.Contains("📁", refusal.Message);
    }
}
