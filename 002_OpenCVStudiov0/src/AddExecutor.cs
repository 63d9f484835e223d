using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Блок OpenCV Cv2.Add.
    ///
    /// Операция выполняется в двухвходовом режиме:
    /// Вход 1: основное изображение,
    /// Вход 2: изображение из SecondImageSource.
    ///
    /// Если второе изображение отсутствует, исполнитель безопасно работает
    /// как блок с одним входом: основное изображение складывается само с собой.
    /// Для такого пути требуется один выход блока.
    /// </summary>
    internal sealed partial class AddExecutor : TwoImagePipelineBlockExecutorBase
    {
        public override string BlockType => "Add";

        public override void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(context);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            ValidateFirstImage(context, block);

            // The flag is read before GetSecondImage so that the result text can tell a real
            // second input from the fallback.
            bool hasSecondImage = context.HasSecondImage;
            Mat secondImage = GetSecondImage(context);

            // The check runs before allocation, so a size or type mismatch throws with nothing to
            // dispose.
            ValidateSameFormat(context.Image, secondImage, block);

            Mat sumImage = null;

            try
            {
                sumImage = new Mat();

                // No mask adds every pixel. Passing the input depth keeps that depth, and
                // 8-bit sums saturate: 200 + 100 = 255.
                Cv2.Add(
                    context.Image,
                    secondImage,
                    sumImage,
                    null,
                    context.Image.Depth());

                if (sumImage.Empty())
                {
                    throw new InvalidOperationException(
                        $"Блок «{block.Name}» вернул пустое изображение.");
                }

                // ReplaceImage takes ownership of the sum. Clearing the local stops the finally
                // block from disposing the image the context now holds.
                context.ReplaceImage(sumImage);
                sumImage = null;

                // Contour data from earlier blocks no longer matches the new image, so it is
                // dropped.
                ClearContourData(context);

                context.ResultText = hasSecondImage
                    ? "Выполнено сложение двух изображений."
                    : "Второе изображение отсутствует. Использовано основное изображение.";
            }
            finally
            {
                sumImage?.Dispose();
            }
        }

        private static void ClearContourData(PipelineContext context)
        {
            context.Contours = null;
            context.ContourAreas = null;
            context.ArcLengths = null;
            context.BoundingRects = null;
            context.MinAreaRects = null;
        }
    }
}
