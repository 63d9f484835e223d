/*
 * Compares the main pipeline image with the second image bit by bit using XOR and installs the
 * result as the main image. Identical pixels become 0, and bytes 0b1100 and 0b1010 give 0b0110.
 * Helpers from the base class validate the main image, supply the second one and check that the
 * two match before OpenCV is called.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class BitwiseXorExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => "BitwiseXor";

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateFirstImage(context, block);

        // Read before GetSecondImage, so the result text can report whether XOR ran against the
        // image itself, which produces an all-zero image.
        var hadSecond = context.HasSecondImage;
        var secondImage = GetSecondImage(context);

        ValidateSameFormat(context.Image, secondImage, block);

        Mat? output = null;

        try
        {
            output = new Mat();

            Cv2.BitwiseXor(
                context.Image,
                secondImage,
                output);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            // The context keeps the output from here on. The local is cleared so the finally block
            // does not dispose it.
            context.ReplaceImage(output);
            output = null;
            // Contours and measurements from the old image no longer apply, so every
            // contour-derived field is reset.
            ClearContourData(context);

            context.ResultText = hadSecond
                ? "Выполнена побитовая операция XOR двух изображений."
                : "Второе изображение отсутствует. Выполнена операция XOR изображения с самим собой.";
        }
        finally
        {
            // Disposes the output only on a failure before the context took it, such as an empty
            // result.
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
