using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Runs morphology with a square kernel and a single pass, handled by the "Morphology" block
    /// type.
    /// </summary>
    public sealed class MorphologyExecutor : IImageBlockExecutor
    {
        public string BlockType => "Morphology";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            // When nothing is stored, the operation defaults to Open.
            MorphologyOperationMode operation =
                projectManager.GetBlockParameter(
                    block.Id,
                    "Operation",
                    MorphologyOperationMode.Open);

            MorphologyKernelShape kernelShape =
                projectManager.GetBlockParameter(
                    block.Id,
                    "KernelShape",
                    MorphologyKernelShape.Rectangle);

            int kernelSize =
                projectManager.GetBlockParameter(
                    block.Id,
                    "KernelSize",
                    3);

            // A kernel size of zero or less becomes 3. Even sizes are passed on unchanged.
            if (kernelSize <= 0)
            {
                kernelSize = 3;
            }

            // An operation value outside the enum falls back to Open.
            MorphTypes morphologyType =
                operation switch
                {
                    MorphologyOperationMode.Erode => MorphTypes.Erode,

                    MorphologyOperationMode.Dilate => MorphTypes.Dilate,

                    MorphologyOperationMode.Open => MorphTypes.Open,

                    MorphologyOperationMode.Close => MorphTypes.Close,

                    MorphologyOperationMode.Gradient => MorphTypes.Gradient,

                    MorphologyOperationMode.TopHat => MorphTypes.TopHat,

                    MorphologyOperationMode.BlackHat => MorphTypes.BlackHat,

                    _ => MorphTypes.Open
                };

            MorphShapes shape =
                kernelShape switch
                {
                    MorphologyKernelShape.Ellipse => MorphShapes.Ellipse,

                    MorphologyKernelShape.Cross => MorphShapes.Cross,

                    _ => MorphShapes.Rect
                };

            using Mat kernel =
                Cv2.GetStructuringElement(
                    shape,
                    new OpenCvSharp.Size(
                        kernelSize,
                        kernelSize));

            var result = new Mat();

            // The iteration count is not given, so OpenCV's default of one pass applies.
            Cv2.MorphologyEx(
                input,
                result,
                morphologyType,
                kernel);

            return result;
        }
    }
}
