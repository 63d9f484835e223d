/*
 * Subtracts a second image from the pipeline's current image with Cv2.Subtract and stores the
 * difference in the context as the new current image. Base-class helpers first check the first
 * image, fetch the second, and confirm that both have the same format. After that, the result Mat
 * is handed to the context and the previous contour results are cleared.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Исполнитель блока Subtract.
    ///
    /// Требования OpenCV:
    /// одинаковый размер;
    /// одинаковое количество каналов;
    /// одинаковый тип элементов.
    /// </summary>
    internal sealed class SubtractExecutor
        : TwoImagePipelineBlockExecutorBase
    {
        public override string BlockType => "Subtract";

        public override void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(
                context);

            ArgumentNullException.ThrowIfNull(
                block);

            ArgumentNullException.ThrowIfNull(
                projectManager);

            ValidateFirstImage(
                context,
                block);

            // Captured before GetSecondImage so the result text can say whether a real second
            // image was used.
            bool usedFallback =
                !context.HasSecondImage;

            Mat secondImage =
                GetSecondImage(context);

            ValidateSameFormat(
                firstImage: context.Image,
                secondImage: secondImage,
                block: block);

            Mat? result = null;

            try
            {
                result = new Mat();

                // For 8-bit images the difference saturates at zero: 50 minus 80 gives 0, not a
                // negative or wrapped value.
                Cv2.Subtract(
                    src1: context.Image,
                    src2: secondImage,
                    dst: result);

                if (result.Empty())
                {
                    throw new InvalidOperationException(
                        "Блок «" +
                        block.Name +
                        "» вернул пустое изображение.");
                }

                context.ReplaceImage(result);
                // Setting result to null after the context takes it stops finally from disposing
                // the Mat the context now owns; any exception before this point leaves result set,
                // so finally disposes it.
                result = null;
                ClearContourData(context);
                context.ResultText =
                    usedFallback
                        ? "Второе изображение отсутствует. " +
                          "Выполнено вычитание изображения из самого себя."
                        : "Выполнено вычитание двух изображений.";
            }
            finally
            {
                result?.Dispose();
            }
        }

        /// <summary>
        /// Clears contours, areas, arc lengths and both rectangle lists, because they were computed
        /// for the image that has just been replaced.
        /// </summary>
        private static void ClearContourData(
            PipelineContext context)
        {
            context.Contours = null;
            context.ContourAreas = null;
            context.ArcLengths = null;
            context.BoundingRects = null;
            context.MinAreaRects = null;
        }
    }
}
