using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class BilateralFilterExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.BilateralFilter;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();

        // The filter is run only on 1- or 3-channel images; anything else, for example BGRA, is
        // rejected with an exception.
        switch (input.Type().Channels)
        {
            case 1:
                Cv2.BilateralFilter(
                    input,
                    result,
                    block.BilateralDiameter,
                    block.BilateralSigmaColor,
                    block.BilateralSigmaSpace,
                    (BorderTypes)block.BilateralBorderMode);

                break;

            case 3:
                Cv2.BilateralFilter(
                    input,
                    result,
                    block.BilateralDiameter,
                    block.BilateralSigmaColor,
                    block.BilateralSigmaSpace,
                    (BorderTypes)block.BilateralBorderMode);

                break;

            default:
                throw new NotSupportedException("BilateralFilter поддерживает изображения 1 или 3 канала.");
        }

        return result;
    }
}
