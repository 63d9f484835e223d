/*
 * Checks that PipelineContext disposes only the channels it drops, and that a Gaussian blur after
 * a source image softens the image's edges.
 */
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

public class PipelineTests
{
    [Fact]
    public void AChannelThatTheNewChannelListReusesStaysUsable()
    {
        using var context = new PipelineContext();
        var kept = new Mat(4, 4, MatType.CV_8UC1, Scalar.All(7));
        var dropped = new Mat(4, 4, MatType.CV_8UC1, Scalar.All(9));
        context.ReplaceChannels([kept, dropped]);

        // The new list reuses kept and leaves out dropped, so only dropped is disposed.
        context.ReplaceChannels([kept, new Mat(4, 4, MatType.CV_8UC1, Scalar.All(1))]);

        Assert.True(dropped.IsDisposed);
        Assert.False(kept.IsDisposed);
        Assert.Equal(7, context.Channels[0].At<byte>(0, 0));
    }

    [Fact]
    public void GaussianBlurAfterASourceImageSoftensItsEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("GaussianBlur");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(input.Size(), result.Image.Size());
        // Square's white block spans rows and columns 16 to 47. Row 16 is its top edge, so pixel
        // (16, 32) turns grey after blurring.
        var edge = result.Image.At<Vec3b>(16, 32).Item0;
        Assert.InRange(edge, (byte)1, (byte)254);
    }
}
