using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes Sobel derivatives in CV_64F, returning X, Y or their magnitude depending on
    /// Direction.
    /// </summary>
    public sealed class MagnitudeExecutor : IImageBlockExecutor
    {
        public string BlockType => "Magnitude";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            var direction = projectManager.GetBlockParameter(
                block.Id,
                "Direction",
                MagnitudeDirection.Total);

            int kernelSize = projectManager.GetBlockParameter(
                block.Id,
                "KernelSize",
                3);

            bool useBlur = projectManager.GetBlockParameter(
                block.Id,
                "UseBlur",
                false);

            int blurSize = projectManager.GetBlockParameter(
                block.Id,
                "BlurSize",
                5);

            double scale = projectManager.GetBlockParameter(
                block.Id,
                "Scale",
                1.0);

            // The blur is written into a clone, so the caller's input is never changed.
            var source = input.Clone();

            if (useBlur)
            {
                // GaussianBlur needs a positive odd size. Zero or less becomes 1, and an even
                // value is raised by one, so 4 becomes 5.
                if (blurSize <= 0)
                {
                    blurSize = 1;
                }

                if (blurSize % 2 == 0)
                {
                    blurSize++;
                }

                Cv2.GaussianBlur(
                    source,
                    source,
                    new OpenCvSharp.Size(blurSize, blurSize),
                    0);
            }

            // Both Mats always exist, but only the directions that are needed get filled.
            var gradientX = new Mat();
            var gradientY = new Mat();

            if (direction == MagnitudeDirection.X ||
                direction == MagnitudeDirection.Total)
            {
                Cv2.Sobel(
                    source,
                    gradientX,
                    MatType.CV_64F,
                    1,
                    0,
                    kernelSize,
                    scale);
            }

            if (direction == MagnitudeDirection.Y ||
                direction == MagnitudeDirection.Total)
            {
                Cv2.Sobel(
                    source,
                    gradientY,
                    MatType.CV_64F,
                    0,
                    1,
                    kernelSize,
                    scale);
            }

            // Only the requested gradient is returned, and the other empty Mat is left for
            // collection.
            if (direction == MagnitudeDirection.X)
            {
                return gradientX;
            }

            if (direction == MagnitudeDirection.Y)
            {
                return gradientY;
            }

            var result = new Mat();

            // Cv2.Magnitude computes sqrt(gx² + gy²) per pixel, so both gradients must match in
            // size and type.
            Cv2.Magnitude(
                gradientX,
                gradientY,
                result);

            return result;
        }
    }
}
