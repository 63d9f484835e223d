using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Выполняет деление двух изображений.
    /// Divides the first image by the second element by element with scale 1. Emptiness, size and depth
    /// are checked before dividing.
    /// </summary>
    internal sealed partial class DivideExecutor : TwoImagePipelineBlockExecutorBase
    {
        /// <summary>
        /// Возвращает тип обрабатываемого блока.
        /// </summary>
        public override string BlockType => "Divide";

        /// <summary>
        /// Выполняет поэлементное деление с насыщением.
        /// </summary>
        /// <param name="context">Контекст выполнения конвейера.</param>
        /// <param name="block">Выполняемый блок проекта.</param>
        /// <param name="projectManager">Менеджер проекта.</param>
        public override void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(context);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            // The first image is checked before the second one is fetched, so a missing primary
            // input fails first.
            ValidateFirstImage(context, block);

            // The flag is read before GetSecondImage so the result text can report whether the
            // fallback image was used.
            bool hasSecondImage = context.HasSecondImage;

            Mat secondImage =
                GetSecondImage(context);

            // Divide requires equal size and type; this check fails early with the block name in
            // the message.
            ValidateSameFormat(
                context.Image,
                secondImage,
                block);

            Mat result = null;

            try
            {
                result = new Mat();

                // Scale 1.0 with the default depth keeps the type of the input; division by zero
                // gives 0 in OpenCV.
                Cv2.Divide(
                    context.Image,
                    secondImage,
                    result,
                    1.0,
                    default);

                if (result.Empty())
                {
                    throw new InvalidOperationException(
                        $"Блок «{block.Name}» вернул пустое изображение.");
                }

                // Ownership passes to the context, so the local reference is cleared and the
                // finally block does not free the new image.
                context.ReplaceImage(result);
                result = null;

                // Contours found earlier refer to the old image and are dropped so no later block
                // uses stale data.
                ClearContourData(context);

                context.ResultText =
                    hasSecondImage
                        ? "Выполнено деление двух изображений."
                        : "Второе изображение отсутствует. Выполнено деление изображения на само себя.";
            }
            finally
            {
                result?.Dispose();
            }
        }

        /// <summary>
        /// Сбрасывает данные контуров после замены изображения.
        /// </summary>
        /// <param name="context">Контекст выполнения конвейера.</param>
        private static void ClearContourData(PipelineContext context)
        {
            // All five collections are cleared together so none of them is left describing a
            // replaced image.
            context.Contours = null;
            context.ContourAreas = null;
            context.ArcLengths = null;
            context.BoundingRects = null;
            context.MinAreaRects = null;
        }
    }
}
