/*
 * Finds contours in the pipeline's current image and stores them, with their hierarchy, in the
 * shared PipelineContext for later blocks to use. The input must be a single-channel 8-bit image.
 * Retrieval and approximation modes come from the block's settings and are mapped to OpenCV enums
 * before Cv2.FindContours runs on a copy of the image. Contour measurements left in the context by
 * an earlier run are cleared, and a count is written to ResultText.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

internal sealed class FindContoursExecutor : IPipelineBlockExecutor
{
    public string BlockType => "FindContours";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // The checks run before any parameter is read or memory is allocated, so a wrong image
        // type fails at once, with a message pointing to a grayscale or threshold block.
        ValidateInputImage(context.Image, block);

        var retrievalMode = projectManager.GetBlockParameter(
            block.Id,
            "RetrievalMode",
            ContourRetrievalMode.Tree);

        var approximationMode = projectManager.GetBlockParameter(
            block.Id,
            "ApproximationMode",
            ContourApproximationMode.Simple);

        var openCvRetrievalMode = ConvertRetrievalMode(retrievalMode);
        var openCvApproximationMode = ConvertApproximationMode(approximationMode);

        // The search works on a clone, so context.Image stays as it was whatever the call does to
        // its input. The clone is disposed when the method ends.
        using var searchImage = context.Image.Clone();

        Cv2.FindContours(
            searchImage,
            out Point[][] contours,
            out HierarchyIndex[] hierarchy,
            openCvRetrievalMode,
            openCvApproximationMode);

        // Areas, lengths, rectangles and ellipses describe a contour set, so they are reset here;
        // otherwise values from an earlier set would sit beside the new contours.
        context.ContourAreas = null;
        context.ArcLengths = null;
        context.BoundingRects = null;
        context.MinAreaRects = null;
        context.FitEllipses = null;

        context.Contours = new ContourData(
            contours,
            hierarchy);

        // For example, three detected contours give a count of 3, and an all-black image gives 0.
        context.ResultText =
            $"Найдено контуров: {contours.Length}";
    }

    private static void ValidateInputImage(
        Mat image,
        ProjectBlock block)
    {
        ArgumentNullException.ThrowIfNull(image);

        if (image.Empty())
            throw new InvalidOperationException(
                $"Блок «{block.Name}» получил пустое изображение.");

        // Colour input is refused rather than converted, so the pipeline must produce a
        // one-channel image first.
        if (image.Channels() != 1)
            throw new InvalidOperationException(
                $"Блок «{block.Name}» принимает только одноканальное изображение. Перед FindContours добавьте блок преобразования в оттенки серого или пороговой обработки.");

        if (image.Depth() != MatType.CV_8U)
            throw new InvalidOperationException(
                $"Блок «{block.Name}» принимает только 8-битное одноканальное изображение CV_8UC1. Текущий тип: {image.Type()}.");
    }

    /// <summary>
    /// Each app enum member maps one-to-one onto OpenCV's; anything else, such as an out-of-range
    /// cast, throws.
    /// </summary>
    private static RetrievalModes ConvertRetrievalMode(
        ContourRetrievalMode mode)
    {
        return mode switch
        {
            ContourRetrievalMode.External => RetrievalModes.External,
            ContourRetrievalMode.List => RetrievalModes.List,
            ContourRetrievalMode.CComp => RetrievalModes.CComp,
            ContourRetrievalMode.Tree => RetrievalModes.Tree,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, "Неизвестный режим получения контуров.")
        };
    }

    private static ContourApproximationModes ConvertApproximationMode(
        ContourApproximationMode mode)
    {
        return mode switch
        {
            ContourApproximationMode.None => ContourApproximationModes.ApproxNone,
            ContourApproximationMode.Simple => ContourApproximationModes.ApproxSimple,
            ContourApproximationMode.TC89L1 => ContourApproximationModes.ApproxTC89L1,
            ContourApproximationMode.TC89KCOS => ContourApproximationModes.ApproxTC89KCOS,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, "Неизвестный режим аппроксимации контуров.")
        };
    }
}
