using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class BitwiseNotExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.BitwiseNot;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();
        // Inverts every bit with no mask, so 8-bit v becomes 255 - v.
        Cv2.BitwiseNot(input, result);
        return result;
    }
}
