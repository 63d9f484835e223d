/*
 * Measures the perimeter of every contour left in the pipeline context by the contour-finding step
 * and publishes the results as ArcLengthData plus a summary text. Execute checks that contours
 * exist and reads the block's Closed flag. It then fills one length per contour index and stores
 * both the data and the text on the context, leaving the image untouched.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Вычисляет длину каждого контура, найденного блоком FindContours.
/// Длина сохраняется в PipelineContext.ArcLengths в том же порядке,
/// в котором контуры хранятся в FindContours. Сами контуры и основное
/// изображение pipeline не изменяются этим блоком.
/// </summary>
internal sealed partial class ArcLengthExecutor : IPipelineBlockExecutor
{
    public string BlockType => "ArcLength";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        ValidateContext(context, block);

        // Closed defaults to true. When true, Cv2.ArcLength also counts the segment from the last
        // point back to the first, so the four corners of a unit square give 4 rather than 3.
        var closed = projectManager.GetBlockParameter(
            block.Id,
            "Closed",
            true);

        // ValidateContext has already thrown if Contours was null, so the null-forgiving operator
        // holds here.
        var sourceContours = context.Contours!;
        var lengths = new double[sourceContours.Count];

        for (var contourIndex = 0; contourIndex < sourceContours.Count; contourIndex++)
        {
            var contour = sourceContours.Contours[contourIndex];

            // Null contours and contours with fewer than two points get length 0. This keeps the
            // array aligned index for index with the contours instead of skipping entries.
            lengths[contourIndex] = contour is null || contour.Length < 2
                ? 0
                : Cv2.ArcLength(contour, closed);
        }

        var arcLengthData = new ArcLengthData(lengths);

        context.ArcLengths = arcLengthData;
        context.ResultText = CreateResultText(arcLengthData);
    }

    private static void ValidateContext(PipelineContext context, ProjectBlock block)
    {
        if (context.Contours is null)
        {
            throw new InvalidOperationException(
                $"Перед блоком «{block.Name}» должен быть выполнен блок FindContours.");
        }
    }

    /// <summary>
    /// Figures use two decimals in the current culture. With no contours a fixed message is
    /// returned, so the 0 minimum and maximum are never shown.
    /// </summary>
    private static string CreateResultText(ArcLengthData arcLengthData)
    {
        if (arcLengthData.IsEmpty)
            return "Контуры отсутствуют. Длины не рассчитаны.";

        return
            $"Рассчитано длин: {arcLengthData.Count}; " +
            $"минимальная: {arcLengthData.MinimumLength:F2}; " +
            $"максимальная: {arcLengthData.MaximumLength:F2}; " +
            $"общая: {arcLengthData.TotalLength:F2}.";
    }
}
