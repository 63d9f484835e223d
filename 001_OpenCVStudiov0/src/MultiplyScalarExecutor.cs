using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Multiplies every pixel by Scale through ConvertTo.
    /// </summary>
    public sealed class MultiplyScalarExecutor : IImageBlockExecutor
    {
        public string BlockType => "MultiplyScalar";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            double scale =
                projectManager.GetBlockParameter(
                    block.Id,
                    "Scale",
                    1.0);

            var result = new Mat();

            // For 8U input, the output type is CV_32FC1, so 200 × 2 gives 400 instead of
            // saturating. Other depths keep their type and saturate. Because the output is
            // single-channel, CV_32FC1 only fits one-channel 8U input.
            input.ConvertTo(
                result,
                (input.Depth() == MatType.CV_8U) ? MatType.CV_32FC1 : input.Type(),
                scale,
                0.0);

            return result;
        }
    }
}
