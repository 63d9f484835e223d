using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Normalizes the input with the selected norm. The defaults are MinMax over 0..255.
    /// </summary>
    public sealed class NormalizeExecutor : IImageBlockExecutor
    {
        public string BlockType => "Normalize";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            var mode = projectManager.GetBlockParameter(
                block.Id,
                "Mode",
                NormalizeMode.MinMax);

            double alpha = projectManager.GetBlockParameter(
                block.Id,
                "Alpha",
                0.0);

            double beta = projectManager.GetBlockParameter(
                block.Id,
                "Beta",
                255.0);

            var output = new Mat();

            // An unknown mode falls back to MinMax. Output depth follows the input, because no
            // dtype is given.
            Cv2.Normalize(
                input,
                output,
                alpha,
                beta,
                mode switch
                {
                    NormalizeMode.MinMax => NormTypes.MinMax,

                    NormalizeMode.L1 => NormTypes.L1,

                    NormalizeMode.L2 => NormTypes.L2,

                    NormalizeMode.Inf => NormTypes.INF,

                    _ => NormTypes.MinMax,
                });

            return output;
        }
    }
}
