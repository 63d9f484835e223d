using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes the per-pixel gradient angle from Sobel X and Y, then stretches the angle range to
    /// 0..255.
    /// </summary>
    public sealed class PhaseExecutor : IImageBlockExecutor
    {
        public string BlockType => "Phase";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            int kernelSize = projectManager.GetBlockParameter(
                block.Id,
                "KernelSize",
                3);

            double scale = projectManager.GetBlockParameter(
                block.Id,
                "Scale",
                1.0);

            bool useBlur = projectManager.GetBlockParameter(
                block.Id,
                "UseBlur",
                false);

            int blurSize = projectManager.GetBlockParameter(
                block.Id,
                "BlurSize",
                5);

            bool angleInDegrees = projectManager.GetBlockParameter(
                block.Id,
                "AngleInDegrees",
                true);

            // Any kernel size outside {1, 3, 5, 7} becomes 3.
            if (kernelSize != 1 &&
                kernelSize != 3 &&
                kernelSize != 5 &&
                kernelSize != 7)
            {
                kernelSize = 3;
            }

            // The blur size is corrected even when blur is off, so it is always a positive odd
            // number. For example, 0 becomes 1 and 6 becomes 7.
            if (blurSize <= 0)
            {
                blurSize = 1;
            }

            if (blurSize % 2 == 0)
            {
                blurSize++;
            }

            // The blur is done in place on a clone, so the input stays unchanged.
            var source = input.Clone();

            if (useBlur)
            {
                Cv2.GaussianBlur(
                    source,
                    source,
                    new OpenCvSharp.Size(blurSize, blurSize),
                    0);
            }

            var gradientX = new Mat();
            var gradientY = new Mat();

            Cv2.Sobel(
                source,
                gradientX,
                MatType.CV_64F,
                1,
                0,
                kernelSize,
                scale);

            Cv2.Sobel(
                source,
                gradientY,
                MatType.CV_64F,
                0,
                1,
                kernelSize,
                scale);

            var angleMatrix = new Mat();

            // With both gradients at zero, the angle is 0. A flat image therefore normalizes to
            // all zeros.
            Cv2.Phase(
                gradientX,
                gradientY,
                angleMatrix,
                angleInDegrees);

            var result = new Mat();

            // The stretch uses the actual minimum and maximum angle. For example, angles between
            // 90 and 180 degrees map to 0..255.
            Cv2.Normalize(
                angleMatrix,
                result,
                0,
                255,
                NormTypes.MinMax);

            return result;
        }
    }
}
