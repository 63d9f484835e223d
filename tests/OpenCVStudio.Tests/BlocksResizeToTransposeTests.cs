/*
 * Runs the blocks from Resize to Transpose after a source image and checks sizes and pixel values
 * traced from the synthetic inputs. Most tests use the square picture, which the asserts take as
 * 64×64 with a white square from 16 to 47. Orientation tests use LeftBand, whose white left
 * quarter shows where columns end up. Later tests store out-of-range values through the project
 * manager to show each executor refuses them at run time. Others cover missing or mismatched
 * second images, wrong channel counts, and a kernel larger than the image.
 */
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

public class BlocksResizeToTransposeTests
{
    [Fact]
    public void ResizeByPercentHalvesTheImage()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Resize"), "ScalePercent", 50.0);

        using var result = studio.Executor.ExecuteAll();

        // Halving 64×64 gives 32×32. Output pixel (16,16) maps back to source (32,32) inside the
        // square, and (2,2) maps to the black corner.
        Assert.Equal(new OpenCvSharp.Size(32, 32), result.Image.Size());
        Assert.Equal(255, result.Image.At<Vec3b>(16, 16).Item0);
        Assert.Equal(0, result.Image.At<Vec3b>(2, 2).Item0);
    }

    [Fact]
    public void RotateBy90DegreesTurnsTheLeftEdgeToTheBottom()
    {
        using var studio = new Studio();
        using var input = LeftBand();
        studio.AddSource(input);
        studio.Set(studio.Add("Rotate"), "Angle", 90.0);

        using var result = studio.Executor.ExecuteAll();

        // The 80 × 40 band comes out 40 wide and 80 tall, so a 90° turn here swaps the sides. The
        // white left columns end up along the bottom, as row 75 shows, while row 5 stays black.
        Assert.Equal(new OpenCvSharp.Size(40, 80), result.Image.Size());
        Assert.Equal(255, result.Image.At<Vec3b>(75, 20).Item0);
        Assert.Equal(0, result.Image.At<Vec3b>(5, 20).Item0);
    }

    [Fact]
    public void ScharrAlongXFindsOnlyVerticalEdges()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Scharr"), "Direction", SobelDirection.X);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        // Column 16 is the square's left edge, where the x-derivative saturates to 255. Row 16 is
        // its top edge, where an x-only derivative stays 0.
        Assert.Equal(255, result.Image.At<byte>(32, 16));
        Assert.Equal(0, result.Image.At<byte>(16, 32));
    }

    [Fact]
    public void SepFilter2DWithTheBlurKernelAveragesAcrossTheEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("SepFilter2D"), "Kernel", SepFilterKernel.Blur);

        using var result = studio.Executor.ExecuteAll();

        // Column 15 is black and columns 16 and 17 are white: two thirds of 255.
        Assert.InRange(result.Image.At<Vec3b>(32, 16).Item0, (byte)169, (byte)171);
        // Far from any edge the averaging kernel only sees white, so the centre keeps 255.
        Assert.Equal(255, result.Image.At<Vec3b>(32, 32).Item0);
    }

    [Fact]
    public void SimpleThresholdKeepsOnlyPixelsAboveTheSetValue()
    {
        using var studio = new Studio();
        using var input = new Mat(30, 30, MatType.CV_8UC3, Scalar.All(60));
        // Three vertical bands of 60, 140 and 220, each 10 columns wide, so the threshold of 150
        // splits them between 140 and 220.
        Cv2.Rectangle(input, new Rect(10, 0, 10, 30), Scalar.All(140), -1);
        Cv2.Rectangle(input, new Rect(20, 0, 10, 30), Scalar.All(220), -1);
        studio.AddSource(input);
        studio.Set(studio.Add("SimpleThreshold"), "ThresholdValue", 150.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        // Only the 220 band at column 25 passes the threshold; 60 and 140 fall to 0, and the
        // result is a one-channel mask.
        Assert.Equal(0, result.Image.At<byte>(15, 5));
        Assert.Equal(0, result.Image.At<byte>(15, 15));
        Assert.Equal(255, result.Image.At<byte>(15, 25));
    }

    [Fact]
    public void SobelAlongYFindsOnlyHorizontalEdges()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Sobel"), "Direction", SobelDirection.Y);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(MatType.CV_8UC1, result.Image.Type());
        // Row 16 is the top horizontal edge, where the y-derivative saturates. Column 16 is the
        // left vertical edge, which a y-only derivative does not see.
        Assert.Equal(255, result.Image.At<byte>(16, 32));
        Assert.Equal(0, result.Image.At<byte>(32, 16));
    }

    [Fact]
    public void SqrtTakesTheRootOfEachPixel()
    {
        using var studio = new Studio();
        using var input = new Mat(20, 20, MatType.CV_8UC3, Scalar.All(100));
        studio.AddSource(input);
        studio.Add("Sqrt");

        using var result = studio.Executor.ExecuteAll();

        // √100 = 10 in each channel.
        Assert.Equal(new Vec3b(10, 10, 10), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void SubtractTakesTheSecondImageFromTheFirst()
    {
        using var studio = new Studio();
        using var first = new Mat(20, 20, MatType.CV_8UC3, Scalar.All(200));
        using var second = new Mat(20, 20, MatType.CV_8UC3, Scalar.All(50));
        studio.AddSource(first);
        studio.AddSource(second, "SecondImageSource");
        studio.Add("Subtract");

        using var result = studio.Executor.ExecuteAll();

        // 200 − 50 = 150 per channel, well above 0, so nothing clips.
        Assert.Equal(new Vec3b(150, 150, 150), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void SubtractScalarTakesTheValueFromEveryChannel()
    {
        using var studio = new Studio();
        using var input = new Mat(20, 20, MatType.CV_8UC3, Scalar.All(200));
        studio.AddSource(input);
        studio.Set(studio.Add("SubtractScalar"), "Value", 50.0);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(150, 150, 150), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void SwapChannelsTakesTheChosenChannelFromTheSecondImage()
    {
        using var studio = new Studio();
        using var blue = new Mat(20, 20, MatType.CV_8UC3, new Scalar(255, 0, 0));
        using var red = new Mat(20, 20, MatType.CV_8UC3, new Scalar(0, 0, 255));
        studio.AddSource(blue);
        studio.AddSource(red, "SecondImageSource");
        // Taking channel 2 from the red image keeps 255 from blue's channel 0 and adds red's 255
        // in channel 2. MergeChannels then joins them into (255,0,255).
        studio.Set(studio.Add("SwapChannels"), "SwapChannel2", true);
        studio.Add("MergeChannels");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new Vec3b(255, 0, 255), result.Image.At<Vec3b>(5, 5));
    }

    [Fact]
    public void ThinningLeavesAOnePixelSkeletonOfAThickBar()
    {
        using var studio = new Studio();
        using var input = Studio.Filled(Scalar.All(0));
        Cv2.Rectangle(input, new Rect(10, 20, 44, 10), Scalar.All(255), -1);
        studio.AddSource(input);
        // Thresholding first gives Thinning the one-channel mask it requires.
        studio.Add("SimpleThreshold");
        studio.Set(studio.Add("Thinning"), "Algorithm", ThinningAlgorithmMode.GuoHall);

        using var result = studio.Executor.ExecuteAll();

        // The bar spans columns 10 to 53 and is 10 rows thick, so column 32 crosses it in the
        // middle. A one-pixel skeleton leaves exactly one white pixel there.
        Assert.Equal(1, Cv2.CountNonZero(result.Image.Col(32)));
    }

    [Fact]
    public void TranslateMovesTheImageRight()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Set(studio.Add("Translate"), "ShiftX", 10);

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(input.Size(), result.Image.Size());
        // The canvas keeps its size. Column 20 now holds what column 10 held (black), and column
        // 52 holds what column 42 held (inside the square, white).
        Assert.Equal(0, result.Image.At<Vec3b>(32, 20).Item0);
        Assert.Equal(255, result.Image.At<Vec3b>(32, 52).Item0);
    }

    [Fact]
    public void TransposeTurnsColumnsIntoRows()
    {
        using var studio = new Studio();
        using var input = LeftBand();
        studio.AddSource(input);
        studio.Add("Transpose");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(new OpenCvSharp.Size(40, 80), result.Image.Size());
        // Transposing swaps 80 × 40 to 40 wide by 80 tall, and the white first 20 columns become
        // the first 20 rows. So (10,20) is white and (60,20) is black.
        Assert.Equal(255, result.Image.At<Vec3b>(10, 20).Item0);
        Assert.Equal(0, result.Image.At<Vec3b>(60, 20).Item0);
    }

    [Theory]
    [InlineData("Resize", "ScalePercent", 0.0)]
    [InlineData("Rotate", "Scale", -1.0)]
    [InlineData("Scharr", "Delta", 2e6)]
    [InlineData("Sobel", "KernelSize", 9)]
    [InlineData("Translate", "ShiftY", 200000)]
    public void ABadValueStoredInTheProjectIsRefusedWhenTheBlockRuns(
        string blockType, string parameter, object value)
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var block = studio.Add(blockType);
        // The manager stores the value without the grid's validation, so the executor's own range
        // check must raise an ArgumentException during the run.
        studio.Manager.SetBlockParameter(block.Id, parameter, value);

        Assert.ThrowsAny<ArgumentException>(() => studio.Executor.ExecuteAll());
    }

    [Fact]
    public void WithoutASecondImageSubtractUsesTheMainOneAndSwapChannelsRefusesToRun()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        var subtract = studio.Add("Subtract");

        using (var result = studio.Executor.ExecuteAll())
        {
            // Subtracting the main image from itself gives all zeros. Reshape(1) views the three
            // channels as one so that CountNonZero accepts the image.
            Assert.Equal(0, Cv2.CountNonZero(result.Image.Reshape(1)));
            Assert.Contains("Второе изображение отсутствует", result.ResultText);
        }

        // Removing Subtract leaves SwapChannels as the only block after the source. Unlike
        // Subtract, it has no fallback and throws, naming the missing second input.
        studio.Manager.RemoveBlock(subtract.Id);
        studio.Add("SwapChannels");
        var error = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        Assert.Contains("втором входе", error.Message);
    }

    [Fact]
    public void SwapChannelsRefusesASecondImageOfAnotherSize()
    {
        using var studio = new Studio();
        using var first = Studio.Square(64);
        using var second = Studio.Square(32);
        studio.AddSource(first);
        studio.AddSource(second, "SecondImageSource");
        studio.Add("SwapChannels");

        var error = Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        // The 64-pixel main and 32-pixel second image differ in size, and the refusal names the
        // second image's size.
        Assert.Contains("32", error.Message);
    }

    [Fact]
    public void BlocksCheckTheChannelCountAndSizeOfTheirInput()
    {
        using (var studio = new Studio())
        using (var input = Studio.Square())
        {
            // Thinning wants a one-channel mask; the source gives three channels.
            studio.AddSource(input);
            var thinning = studio.Add("Thinning");
            Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());

            // SplitChannels wants three channels; SimpleThreshold gives one.
            studio.Manager.RemoveBlock(thinning.Id);
            studio.Add("SimpleThreshold");
            studio.Add("SplitChannels");
            // SimpleThreshold yields one channel, so SplitChannels after it refuses to run.
            Assert.Throws<InvalidOperationException>(() => studio.Executor.ExecuteAll());
        }

        using (var studio = new Studio())
        using (var input = Studio.Square())
        {
            // Without the gray conversion Sobel works on each colour channel.
            studio.AddSource(input);
            studio.Set(studio.Add("Sobel"), "ConvertToGray", false);
            // With ConvertToGray off the derivative is taken per channel, so the result keeps
            // three channels.
            using (var result = studio.Executor.ExecuteAll())
                Assert.Equal(MatType.CV_8UC3, result.Image.Type());

            // A kernel larger than the image is refused.
            studio.Set(studio.Add("Resize"), "ScalePercent", 5.0);
            // Scaling 64 pixels by 5 percent leaves about 3 pixels, less than the 7-wide kernel,
            // so the run refuses with an ArgumentException.
            studio.Set(studio.Add("Sobel"), "KernelSize", 7);
            Assert.ThrowsAny<ArgumentException>(() => studio.Executor.ExecuteAll());
        }
    }

    /// <summary>
    /// An 80 × 40 black picture whose left quarter is white.
    /// </summary>
    private static Mat LeftBand()
    {
        var image = new Mat(40, 80, MatType.CV_8UC3, Scalar.All(0));
        // Columns 0 to 19 of the 80 are white across all 40 rows.
        Cv2.Rectangle(image, new Rect(0, 0, 20, 40), Scalar.All(255), -1);
        return image;
    }
}
