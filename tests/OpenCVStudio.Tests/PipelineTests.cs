namespace OpenCVStudio.Tests;

public class PipelineTests
{
    [Fact]
    public void GaussianBlurAfterASourceImageSoftensItsEdge()
    {
        using var studio = new Studio();
        using var input = Studio.Square();
        studio.AddSource(input);
        studio.Add("GaussianBlur");

        using var result = studio.Executor.ExecuteAll();

        Assert.Equal(input.Size(), result.Image.Size());
        var edge = result.Image.At<Vec3b>(16, 32).Item0;
        Assert.InRange(edge, (byte)1, (byte)254);
    }
}
