using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class AddBorderExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.AddBorder;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();

        // Each side is padded separately, so the result is (width + left + right) × (height + top
        // + bottom). For example, 640×480 with 10 on every side gives 660×500.
        Cv2.CopyMakeBorder(
            input,
            result,
            block.AddBorderTop,
            block.AddBorderBottom,
            block.AddBorderLeft,
            block.AddBorderRight,
            (BorderTypes)block.AddBorderMode,
            CreateScalar(input, block.AddBorderValue));

        return result;
    }

    /// <summary>
    /// Builds a fill colour that matches the channel count, so a grey level gives neutral grey in
    /// colour images.
    /// </summary>
    private static Scalar CreateScalar(Mat input, double value)
    {
        return input.Type().Channels switch
        {
            1 => new Scalar(value),
            3 => new Scalar(value, value, value),
            4 => new Scalar(value, value, value, 255),
            _ => new Scalar(value)
        };
    }
}
