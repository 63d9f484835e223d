using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class ArcLengthExecutor : IPipelineBlockExecutor
{
    public string BlockType => BlockTypes.ArcLength;

    public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
    {
        // Needs contours from an earlier block; the contours themselves are not changed.
        if (context.Contours is null)
            throw new InvalidOperationException("Контуры не найдены.");

        var lengths = new double[context.Contours.Length];
        for (var index = 0; index < context.Contours.Length; index++)
            lengths[index] = Cv2.ArcLength((IEnumerable<OpenCvSharp.Point>)context.Contours[index], block.ArcLengthClosed);

        // Index i in ArcLengths matches contour i.
        context.ArcLengths = lengths;
    }
}
