/*
 * Swaps the input's rows and columns into a new Mat, so a 640×480 image becomes 480×640.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class TransposeExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypeNames.Transpose;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();

        Cv2.Transpose(input, result);

        return result;
    }
}
