/*
 * Blends the pipeline's current image with a second image as alpha*first + beta*second + gamma
 * using Cv2.AddWeighted, and writes the blend back into the shared PipelineContext. Helpers from
 * TwoImagePipelineBlockExecutorBase validate the first image, fetch the second image and check
 * that both have the same format. After the image is replaced, contour results in the context are
 * cleared and ResultText records whether a separate second image was used.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class AddWeightedExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => "AddWeighted";

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context, nameof(context));
        ArgumentNullException.ThrowIfNull(block, nameof(block));
        ArgumentNullException.ThrowIfNull(projectManager, nameof(projectManager));

        ValidateFirstImage(context, block);

        // Captured before GetSecondImage is called so that the result message can tell whether the
        // context supplied its own second image.
        bool usesCurrentImageAsSecond = !context.HasSecondImage;
        Mat secondImage = GetSecondImage(context);

        ValidateSameFormat(context.Image, secondImage, block);

        // The defaults give an even mix: with alpha 0.5, beta 0.5 and gamma 0, pixel values 100
        // and 200 blend to 150.
        double alpha = projectManager.GetBlockParameter(
            block.Id,
            "Alpha",
            0.5);

        double beta = projectManager.GetBlockParameter(
            block.Id,
            "Beta",
            0.5);

        double gamma = projectManager.GetBlockParameter(
            block.Id,
            "Gamma",
            0.0);

        Mat? result = null;

        try
        {
            result = new Mat();

            Cv2.AddWeighted(
                context.Image,
                alpha,
                secondImage,
                beta,
                gamma,
                result);

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            // ReplaceImage takes the Mat. Setting result to null afterwards stops the finally
            // block from disposing the image the context now holds, while any earlier throw still
            // disposes it.
            context.ReplaceImage(result);
            result = null;

            // The stored contours and their measurements were derived from the previous image, so
            // they are dropped after the blend.
            ClearContourData(context);

            context.ResultText =
                usesCurrentImageAsSecond
                    ? "Второе изображение отсутствует. Использовано основное изображение."
                    : "Выполнено смешивание двух изображений.";
        }
        finally
        {
            result?.Dispose();
        }
    }

    /// <summary>
    /// Resets every contour-derived field of the context: the contours themselves, their areas, arc
    /// lengths, bounding rectangles and minimum-area rectangles.
    /// </summary>
    private static void ClearContourData(PipelineContext context)
    {
        context.Contours = null;
        context.ContourAreas = null;
        context.ArcLengths = null;
        context.BoundingRects = null;
        context.MinAreaRects = null;
    }
}
