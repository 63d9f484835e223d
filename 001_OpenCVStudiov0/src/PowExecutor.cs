using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Raises every pixel to Power with Cv2.Pow, and the output keeps the input type.
    /// </summary>
    public sealed class PowExecutor : IImageBlockExecutor
    {
        public string BlockType => "Pow";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            double power =
                projectManager.GetBlockParameter(
                    block.Id,
                    "Power",
                    1.0);

            var result = new Mat();

            // Integer types saturate. For example, on 8U, 20 squared becomes 255.
            Cv2.Pow(
                input,
                power,
                result);

            return result;
        }
    }
}
