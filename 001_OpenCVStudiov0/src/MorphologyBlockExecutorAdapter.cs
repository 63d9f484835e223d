namespace OpenCVStudio_v0
{
    /// <summary>
    /// Runs the morphology block with separate kernel width, height and iteration count, all stored
    /// under MorphologyBlockConstants names.
    /// </summary>
    internal sealed class MorphologyBlockExecutorAdapter
        : IImageBlockExecutor
    {
        /// <summary>
        /// This must equal MorphologyBlockProperties.BlockType, or no executor will match the
        /// block.
        /// </summary>
        public string BlockType
            => "MorphologyBlock";

        public OpenCvSharp.Mat Execute(
            OpenCvSharp.Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            // When nothing is stored, the operation defaults to Dilate, unlike MorphologyExecutor,
            // which defaults to Open.
            MorphologyOperationMode operation =
                projectManager.GetBlockParameter(
                    block.Id,
                    MorphologyBlockConstants.OperationName,
                    MorphologyOperationMode.Dilate);

            MorphologyKernelShape kernelShape =
                projectManager.GetBlockParameter(
                    block.Id,
                    MorphologyBlockConstants.KernelShapeName,
                    MorphologyKernelShape.Rectangle);

            int kernelWidth =
                projectManager.GetBlockParameter(
                    block.Id,
                    MorphologyBlockConstants.KernelWidthName,
                    MorphologyBlockConstants.DefaultKernelWidth);

            int kernelHeight =
                projectManager.GetBlockParameter(
                    block.Id,
                    MorphologyBlockConstants.KernelHeightName,
                    MorphologyBlockConstants.DefaultKernelHeight);

            int iterations =
                projectManager.GetBlockParameter(
                    block.Id,
                    MorphologyBlockConstants.IterationsName,
                    MorphologyBlockConstants.DefaultIterations);

            // Zero or negative sizes and counts are replaced by their defaults, so OpenCV never
            // gets an empty kernel or zero iterations.
            if (kernelWidth <= 0)
            {
                kernelWidth =
                    MorphologyBlockConstants.DefaultKernelWidth;
            }

            if (kernelHeight <= 0)
            {
                kernelHeight =
                    MorphologyBlockConstants.DefaultKernelHeight;
            }

            if (iterations <= 0)
            {
                iterations =
                    MorphologyBlockConstants.DefaultIterations;
            }

            // The enum maps one to one onto OpenCV's morphology types. An unknown value falls back
            // to Dilate.
            OpenCvSharp.MorphTypes morphologyType =
                operation switch
                {
                    MorphologyOperationMode.Erode =>
                        OpenCvSharp.MorphTypes.Erode,

                    MorphologyOperationMode.Dilate =>
                        OpenCvSharp.MorphTypes.Dilate,

                    MorphologyOperationMode.Open =>
                        OpenCvSharp.MorphTypes.Open,

                    MorphologyOperationMode.Close =>
                        OpenCvSharp.MorphTypes.Close,

                    MorphologyOperationMode.Gradient =>
                        OpenCvSharp.MorphTypes.Gradient,

                    MorphologyOperationMode.TopHat =>
                        OpenCvSharp.MorphTypes.TopHat,

                    MorphologyOperationMode.BlackHat =>
                        OpenCvSharp.MorphTypes.BlackHat,

                    _ => OpenCvSharp.MorphTypes.Dilate
                };

            // Rectangle and any unknown shape both produce MorphShapes.Rect.
            OpenCvSharp.MorphShapes shape =
                kernelShape switch
                {
                    MorphologyKernelShape.Ellipse =>
                        OpenCvSharp.MorphShapes.Ellipse,

                    MorphologyKernelShape.Cross =>
                        OpenCvSharp.MorphShapes.Cross,

                    _ => OpenCvSharp.MorphShapes.Rect
                };

            using OpenCvSharp.Mat kernel =
                OpenCvSharp.Cv2.GetStructuringElement(
                    shape,
                    new OpenCvSharp.Size(
                        kernelWidth,
                        kernelHeight));

            var result = new OpenCvSharp.Mat();

            // Named arguments are used, so the iteration count cannot land in the anchor or border
            // parameter.
            OpenCvSharp.Cv2.MorphologyEx(
                src: input,
                dst: result,
                op: morphologyType,
                element: kernel,
                iterations: iterations);

            return result;
        }
    }
}
