/*
 * Computes one area per contour found by an earlier step. It requires PipelineContext.Contours and
 * reads the Oriented parameter. It fills an array aligned with the contour list, then stores it as
 * ContourAreas with a one-line summary in ResultText.
 */
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

internal sealed partial class ContourAreaExecutor : IPipelineBlockExecutor
{
    public string BlockType => "ContourArea";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // Throws when Contours is null, which is what makes the null-forgiving access below sound.
        ValidateContext(context, block);

        bool oriented = projectManager.GetBlockParameter(
            block.Id,
            "Oriented",
            false);

        ContourData contourData = context.Contours!;
        var areas = new double[contourData.Count];

        for (int index = 0; index < contourData.Count; index++)
        {
            Point[] contour = contourData.Contours[index];

            // Null contours and ones with fewer than three points get area 0 instead of being
            // skipped, so index i in the result still matches contour i.
            if (contour == null || contour.Length < 3)
            {
                areas[index] = 0.0;
                continue;
            }

            // With Oriented on, the sign follows point direction, so the summary's total can be
            // smaller than the largest single area.
            areas[index] = Cv2.ContourArea(contour, oriented);
        }

        var areaData = new ContourAreaData(areas);

        context.ContourAreas = areaData;
        context.ResultText = CreateResultText(areaData);
    }

    private static void ValidateContext(
        PipelineContext context,
        ProjectBlock block)
    {
        if (context.Contours == null)
        {
            throw new InvalidOperationException(
                "Перед блоком «" + block.Name +
                "» должен быть выполнен блок FindContours.");
        }
    }

    private static string CreateResultText(ContourAreaData areaData)
    {
        if (areaData.IsEmpty)
        {
            return "Контуры отсутствуют. Площади не рассчитаны.";
        }

        return
            $"Рассчитано площадей: {areaData.Count}; " +
            $"минимальная: {areaData.MinimumArea:F2}; " +
            $"максимальная: {areaData.MaximumArea:F2}; " +
            $"общая: {areaData.TotalArea:F2}.";
    }
}
