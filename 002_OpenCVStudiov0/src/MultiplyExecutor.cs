/*
 * Runs inside the pipeline through a shared context. It calls the base class helpers
 * ValidateFirstImage, GetSecondImage and ValidateSameFormat before multiplying. The product then
 * replaces the context image, contour data is cleared and a status message is written.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// 2 → 1
/// Cv2.Multiply
/// Multiplies the current image by the second image element by element, and the product
/// replaces the current image.
/// </summary>
internal sealed partial class MultiplyExecutor
    : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => "Multiply";

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateFirstImage(context, block);

        // Read before the product is computed; it only selects which result text is written at the
        // end.
        var hasSecondImage = context.HasSecondImage;

        Mat secondImage = GetSecondImage(context);

        ValidateSameFormat(
            context.Image,
            secondImage,
            block);

        Mat? result = null;

        try
        {
            result = new Mat();

            // For 8-bit images the product saturates: pixel values 20 and 30 give 600, stored as
            // 255, while 10 and 2 give 20.
            Cv2.Multiply(
                context.Image,
                secondImage,
                result);

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            // The context takes the new Mat here, so result is set to null afterwards to keep the
            // finally block from disposing it; if ReplaceImage throws, result is still set and
            // finally releases it.
            context.ReplaceImage(result);

            result = null;

            // Contours, areas, arc lengths and rectangles describe the image that was just
            // replaced, so all of them are set to null.
            ClearContourData(context);

            context.ResultText = hasSecondImage
                ? "Выполнено умножение двух изображений."
                : "Второе изображение отсутствует. Выполнено умножение изображения на само себя.";
        }
        finally
        {
            result?.Dispose();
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
