/*
 * Mirrors the input image in the direction stored for the block and returns a new Mat that the
 * caller owns. The mode is read from the project with Horizontal as default and checked against
 * the enum. It is then translated to an OpenCV flip code and passed to Cv2.Flip.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Выполняет зеркальное отражение изображения.
/// </summary>
public sealed class FlipExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    public string BlockType => "Flip";

    /// <summary>
    /// Отражает входное изображение по выбранной оси.
    /// </summary>
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
            throw new ArgumentException(
                "В блок зеркального отражения передано пустое изображение.",
                nameof(input));

        ImageFlipMode mode = projectManager.GetBlockParameter(
            block.Id,
            "Mode",
            ImageFlipMode.Horizontal);

        ValidateMode(mode);

        FlipMode openCvMode = ConvertFlipMode(mode);

        var result = new Mat();

        // If the flip or the empty-result check throws, the newly allocated Mat is disposed before
        // rethrowing, so its native memory is released.
        try
        {
            Cv2.Flip(input, result, openCvMode);

            if (result.Empty())
                throw new InvalidOperationException(
                    "Блок зеркального отражения вернул пустое изображение.");

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

    private static FlipMode ConvertFlipMode(ImageFlipMode mode)
    {
        // OpenCV names the axis being flipped around: left-to-right mirroring is a flip around the
        // Y axis, top-to-bottom mirroring is a flip around the X axis, and XY does both.
        return mode switch
        {
            ImageFlipMode.Horizontal => FlipMode.Y,
            ImageFlipMode.Vertical => FlipMode.X,
            ImageFlipMode.Both => FlipMode.XY,
            _ => throw new ArgumentOutOfRangeException(
                nameof(mode),
                mode,
                "Неизвестное направление отражения.")
        };
    }

    private static void ValidateMode(ImageFlipMode mode)
    {
        if (!Enum.IsDefined(mode))
            throw new ArgumentOutOfRangeException(
                nameof(mode),
                mode,
                "Неизвестное направление отражения.");
    }
}
