using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Извлекает прямоугольный регион изображения с субпиксельной точностью.
/// </summary>
public sealed class GetRectSubPixExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    public string BlockType => "GetRectSubPix";

    /// <summary>
    /// Выполняет извлечение субпиксельного прямоугольника из входного изображения.
    /// </summary>
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        if (input.Empty())
        {
            throw new InvalidOperationException(
                "GetRectSubPix: изображение пустое.");
        }

        // When nothing is stored, the defaults are those the property grid shows: a 100×100 patch
        // centred at (100, 100).
        double centerX = projectManager.GetBlockParameter(
            block.Id,
            "CenterX",
            100.0);

        double centerY = projectManager.GetBlockParameter(
            block.Id,
            "CenterY",
            100.0);

        int width = projectManager.GetBlockParameter(
            block.Id,
            "Width",
            100);

        int height = projectManager.GetBlockParameter(
            block.Id,
            "Height",
            100);

        var result = new Mat();

        // The float cast limits the precision of the centre coordinates. The result is returned
        // without an emptiness check, unlike the other executors.
        Cv2.GetRectSubPix(
            input,
            new Size(width, height),
            new Point2f((float)centerX, (float)centerY),
            result);

        return result;
    }
}
