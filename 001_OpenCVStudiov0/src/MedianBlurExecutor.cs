using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Applies Cv2.MedianBlur, which requires an odd kernel size greater than 1.
    /// </summary>
    public sealed class MedianBlurExecutor : IImageBlockExecutor
    {
        public string BlockType => MedianBlurConstants.BlockType;

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            int kernelSize = projectManager.GetBlockParameter(block.Id, MedianBlurConstants.KernelSizeName, MedianBlurConstants.DefaultKernelSize);

            // A kernel of zero or less falls back to the default size.
            if (kernelSize <= 0)
            {
                kernelSize = MedianBlurConstants.DefaultKernelSize;
            }

            // An even size is raised to the next odd one, so 4 becomes 5.
            if (kernelSize % 2 == 0)
            {
                kernelSize++;
            }

            var result = new Mat();

            Cv2.MedianBlur(input, result, kernelSize);

            return result;
        }
    }
}
