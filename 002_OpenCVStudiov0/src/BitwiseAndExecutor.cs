/*
 * Combines the main pipeline image with the second image by a per-bit AND and makes the result the
 * new main image; for example, bytes 0b1100 and 0b1010 give 0b1000. Helpers from the two-image
 * base class validate the main image, supply the second image and check that both match before the
 * OpenCV call.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class BitwiseAndExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => "BitwiseAnd";

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateFirstImage(context, block);

        // HasSecondImage is read before GetSecondImage, so the result text can tell a real second
        // image apart from the fallback to the main image.
        var hadSecond = context.HasSecondImage;
        var secondImage = GetSecondImage(context);

        ValidateSameFormat(context.Image, secondImage, block);

        Mat? output = null;

        try
        {
            output = new Mat();

            Cv2.BitwiseAnd(
                context.Image,
                secondImage,
                output);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            // The context keeps the output after ReplaceImage. Clearing the local stops the
            // finally block from disposing the Mat the context now holds.
            context.ReplaceImage(output);
            output = null;
            // The contours and every value derived from them described the previous image, so they
            // are dropped once that image is replaced.
            ClearContourData(context);

            context.ResultText = hadSecond
                ? "Выполнена побитовая операция AND двух изображений."
                : "Второе изображение отсутствует. Выполнена операция AND изображения с самим собой.";
        }
        finally
        {
            // Disposes the output only when something failed before ownership passed to the
            // context, such as the empty-result check.
            output?.Dispose();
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
