using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class BoxFilterExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.BoxFilter;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();

        // The output keeps the input depth, so an unnormalized sum saturates on 8-bit images. For
        // example, a 3×3 window of 100s gives 255, not 900.
        Cv2.BoxFilter(
            input,
            result,
            input.Type().Depth,
            new OpenCvSharp.Size(
                block.BoxKernelWidth,
                block.BoxKernelHeight),
            normalize: block.BoxNormalize,
            borderType: (BorderTypes)block.BoxBorderMode);

        return result;
    }
}
