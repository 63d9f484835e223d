using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class AddScalarExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.AddScalar;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();
        // ScalarFactory builds the scalar for the input's channel count, so the value is added to
        // each channel and saturated, as Cv2.Add does.
        Cv2.Add(input, ScalarFactory.Create(input, block.AddScalarValue), result);
        return result;
    }
}
