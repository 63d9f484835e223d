/*
 * Replaces the pipeline image with the per-pixel absolute difference between the primary image and
 * the image the base class supplies as second input. The primary image is validated, the second is
 * fetched and format-checked against it, then Cv2.Absdiff writes into a new Mat that the context
 * takes over.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Блок OpenCV Cv2.Absdiff.
    ///
    /// Операция выполняется в двухвходовом режиме:
    /// Вход 1: основное изображение,
    /// Вход 2: изображение из SecondImageSource.
    ///
    /// Если второе изображение отсутствует, исполнитель безопасно работает
    /// как блок с одним входом: вычисляет абсолютную разницу основного
    /// изображения с самим собой. Результат будет нулевым во всех пикселях.
    /// </summary>
    internal sealed partial class AbsDiffExecutor : TwoImagePipelineBlockExecutorBase
    {
        public override string BlockType => "AbsDiff";

        public override void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(context);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            ValidateFirstImage(context, block);

            // Kept for the result text, which differs when the context had no second image.
            bool hasSecondImage = context.HasSecondImage;
            Mat secondImage = GetSecondImage(context);

            ValidateSameFormat(context.Image, secondImage, block);

            Mat diffImage = null;

            try
            {
                diffImage = new Mat();

                // Absdiff takes |a − b| per element and channel: 8-bit pixels 30 and 200 give 170.
                Cv2.Absdiff(
                    context.Image,
                    secondImage,
                    diffImage);

                if (diffImage.Empty())
                {
                    throw new InvalidOperationException(
                        $"Блок «{block.Name}» вернул пустое изображение.");
                }

                // Nulling the local after the context takes the Mat stops the finally block from
                // disposing it; an earlier throw leaves it set, so finally frees it.
                context.ReplaceImage(diffImage);
                diffImage = null;

                ClearContourData(context);

                context.ResultText = hasSecondImage
                    ? "Вычислена абсолютная разница двух изображений."
                    : "Второе изображение отсутствует. Использовано основное изображение.";
            }
            finally
            {
                diffImage?.Dispose();
            }
        }

        private static void ClearContourData(PipelineContext context)
        {
            // Contours and their measures belong to the image just replaced, so they are dropped
            // once the pixels change.
            context.Contours = null;
            context.ContourAreas = null;
            context.ArcLengths = null;
            context.BoundingRects = null;
            context.MinAreaRects = null;
        }
    }
}
