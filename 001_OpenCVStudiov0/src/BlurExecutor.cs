using OpenCvSharp;
namespace OpenCVStudio_v0;

public sealed class BlurExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.Blur;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var result = new Mat();

        // Other modes fall through the switch and return an empty Mat.
        switch (block.BlurTypeMode)
        {
            case BlurTypeMode.Simple:
                Cv2.Blur(
                    input,
                    result,
                    new OpenCvSharp.Size(
                        block.BlurKernelWidth,
                        block.BlurKernelHeight));

                break;

            case BlurTypeMode.Gaussian:
                Cv2.GaussianBlur(
                    input,
                    result,
                    new OpenCvSharp.Size(
                        block.BlurKernelWidth,
                        block.BlurKernelHeight),
                    block.BlurSigmaX);

                break;

            case BlurTypeMode.Median:
                // Only the width is used here, since median blur has a square aperture.
                Cv2.MedianBlur(
                    input,
                    result,
                    block.BlurKernelWidth);

                break;

            case BlurTypeMode.Bilateral:
                // Both branches make the same call; the same SigmaX serves as both the colour and
                // the space sigma.
                if (input.Type().Channels == 1)
                {
                    Cv2.BilateralFilter(
                        input,
                        result,
                        block.BlurKernelWidth,
                        block.BlurSigmaX,
                        block.BlurSigmaX);
                }
                else
                {
                    Cv2.BilateralFilter(
                        input,
                        result,
                        block.BlurKernelWidth,
                        block.BlurSigmaX,
                        block.BlurSigmaX);
                }

                break;
        }

        return result;
    }
}
