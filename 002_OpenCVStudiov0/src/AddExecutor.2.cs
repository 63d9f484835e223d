namespace OpenCVStudio_v0;

/// <summary>
/// Per-pixel sum of the current and second image; with no second image the current one is added to
/// itself, doubling every pixel.
/// </summary>
internal sealed class AddExecutor : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType => "Add";

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context, nameof(context));
        ArgumentNullException.ThrowIfNull(block, nameof(block));
        ArgumentNullException.ThrowIfNull(projectManager, nameof(projectManager));

        ValidateFirstImage(context, block);

        // Read before GetSecondImage so the result text reflects whether the fallback to the
        // current image was used.
        bool usesCurrentImageAsSecond = !context.HasSecondImage;
        Mat secondImage = GetSecondImage(context);

        ValidateSameFormat(context.Image, secondImage, block);

        Mat? result = null;

        try
        {
            result = new Mat();

            Cv2.Add(
                context.Image,
                secondImage,
                result);

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            context.ReplaceImage(result);
            // Ownership has passed to the context; clearing the local stops the finally block from
            // disposing the image the context now holds.
            result = null;

            // Contour data describes the previous image and is dropped so later blocks cannot
            // measure contours against changed pixels.
            ClearContourData(context);

            context.ResultText =
                usesCurrentImageAsSecond
                    ? "Второе изображение отсутствует. Выполнено сложение изображения с самим собой."
                    : "Выполнено сложение двух изображений.";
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
