using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AdaptiveThresholdExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.AdaptiveThreshold;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        // AdaptiveThreshold accepts a single-channel 8-bit image, so colour input is reduced to
        // grayscale first.
        var grayscale = ToGrayscale(input);
        var result = new Mat();

        // The enum casts depend on the project's mode enums using the same numeric values as
        // OpenCvSharp's AdaptiveThresholdTypes and ThresholdTypes.
        Cv2.AdaptiveThreshold(
            grayscale,
            result,
            block.AdaptiveThresholdMaxValue,
            (AdaptiveThresholdTypes)block.AdaptiveThresholdMethodMode,
            (ThresholdTypes)block.AdaptiveThresholdTypeMode,
            block.AdaptiveThresholdBlockSize,
            block.AdaptiveThresholdC);

        return result;
    }
}
