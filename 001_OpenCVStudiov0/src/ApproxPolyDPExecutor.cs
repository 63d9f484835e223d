using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class ApproxPolyDPExecutor : IPipelineBlockExecutor
{
    public string BlockType => BlockTypes.ApproxPolyDP;

    public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
    {
        // Requires an earlier block to have filled the contours. A null list is an error, but an
        // empty list passes through.
        if (context.Contours is null)
            throw new InvalidOperationException("Контуры не найдены.");

        var approximated = new OpenCvSharp.Point[context.Contours.Length][];
        for (var index = 0; index < context.Contours.Length; index++)
        {
            // In percent mode the tolerance is always computed from the closed perimeter, even
            // when Closed is false. For example, 2% of a 400 px perimeter gives epsilon 8.
            var epsilon = block.ApproxPolyDPEpsilonMode == ApproxPolyDPEpsilonMode.PerimeterPercent ? Cv2.ArcLength(context.Contours[index], true) * (block.ApproxPolyDPEpsilon / 100.0) : block.ApproxPolyDPEpsilon;

            approximated[index] = Cv2.ApproxPolyDP(context.Contours[index], epsilon, block.ApproxPolyDPClosed);
        }

        // Later contour blocks work on the simplified contours, not the originals.
        context.Contours = approximated;

        //Перерисовать выходное изображение по результату аппроксимации
        if (context.CurrentImage is not null)
        {
            // A single-channel image is converted to BGR so that the green contours can be seen.
            var source = context.CurrentImage.Channels() == 1
                ? ProjectManager.ConvertToImShowCompatibleBgr(context.CurrentImage)
                : context.CurrentImage.Clone();

            // Index -1 draws every contour, in green at 2 px thickness.
            Cv2.DrawContours(source, context.Contours, -1, new Scalar(0, 255, 0), 2);

            // The old image is disposed only after the copy is made, because source was built from
            // it.
            context.CurrentImage?.Dispose();
            context.CurrentImage = source;
        }
    }
}
