/*
 * Merges the main pipeline image with the second image by a per-bit OR and installs the result as
 * the main image; bytes 0b1100 and 0b1010 give 0b1110. The base class checks the main image,
 * provides the second image and verifies matching size and type before OpenCV runs.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class BitwiseOrExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => "BitwiseOr";

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateFirstImage(context, block);

        // Captured before GetSecondImage, so the message can distinguish a real second input from
        // the fallback to the main image.
        var hadSecond = context.HasSecondImage;
        var secondImage = GetSecondImage(context);

        ValidateSameFormat(context.Image, secondImage, block);

        Mat? output = null;

        try
        {
            output = new Mat();

            Cv2.BitwiseOr(
                context.Image,
                secondImage,
                output);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            // After ReplaceImage the context holds the output. Setting the local to null keeps the
            // finally block from disposing it.
            context.ReplaceImage(output);
            output = null;
            // Contour results belong to the image just replaced, so they are cleared and later
            // blocks cannot use them.
            ClearContourData(context);

            context.ResultText = hadSecond
                ? "Выполнена побитовая операция OR двух изображений."
                : "Второе изображение отсутствует. Выполнена операция OR изображения с самим собой.";
        }
        finally
        {
            // Disposal happens here only if an exception, such as the empty-result check, fired
            // before the context took the Mat.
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
