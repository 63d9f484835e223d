using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class AlignImageExecutor : IPipelineBlockExecutor
{
    public string BlockType => BlockTypes.AlignImage;

    /// <summary>
    /// Moves pixels by the offset map loaded from the file attached to the block. The result
    /// replaces the current image.
    /// </summary>
    public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
    {
        if (context.CurrentImage is null)
            throw new InvalidOperationException("Карта смещений отсутствует.");

        // The map path must be set on the block; with no path the block stops with an error rather
        // than passing the image through.
        if (string.IsNullOrWhiteSpace(block.SourceProjectPath))
            throw new InvalidOperationException("Перетащите файл карты смещений на блок AlignImage.");

        var offsetMap = projectManager.LoadOffsetMap(block.SourceProjectPath);

        // The work is done on a clone, so the image previously held in the context is not changed
        // by the in-place Remap.
        var result = context.CurrentImage.Clone();

        // The map is fitted to the image size. The zero single-channel float Mat is passed as the
        // fallback for that resize.
        var dense = offsetMap.ResizeIfNeeded(result.Size(), ProjectManager.CreateSingleColorMat(result.Size(), MatType.CV_32FC1, 0));

        // WarpFillOutliers fills pixels whose source falls outside the image instead of keeping
        // the destination values.
        Cv2.Remap(result, result, dense.DenseX, dense.DenseY, InterpolationFlags.Linear | InterpolationFlags.WarpFillOutliers);

        context.CurrentImage = result;
    }
}
