using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class BoundingRectExecutor : IPipelineBlockExecutor
{
    public string BlockType => BlockTypes.BoundingRect;

    public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
    {
        // A null list is an error; an empty list gives an empty result.
        if (context.Contours is null)
            throw new InvalidOperationException("Контуры не найдены.");

        var rectangles = new Rect[context.Contours.Length];
        for (var index = 0; index < context.Contours.Length; index++)
            rectangles[index] = Cv2.BoundingRect(context.Contours[index]);

        context.BoundingRects = rectangles;
    }
}
