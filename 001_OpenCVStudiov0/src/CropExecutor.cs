/*
 * Cuts a rectangular region out of an image, using X, Y, Width and Height block parameters that
 * default to 0, 0, 640 and 480. When ClampToImage is on, which is the default, the values are
 * first pulled inside the image bounds. When it is off, any region that is negative, empty or
 * outside the image throws instead. The result is an independent copy of the region. The helper
 * readers return the default when a parameter is missing, blank or unparsable.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class CropExecutor : IImageBlockExecutor
{
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        // Checked first because both readers call Find on Parameters.
        if (block.Parameters is null)
        {
            throw new InvalidOperationException(
                "У блока отсутствуют параметры.");
        }

        int x = ReadInt32(
            block,
            nameof(CropBlockProperties.X),
            0);

        int y = ReadInt32(
            block,
            nameof(CropBlockProperties.Y),
            0);

        int width = ReadInt32(
            block,
            nameof(CropBlockProperties.Width),
            640);

        int height = ReadInt32(
            block,
            nameof(CropBlockProperties.Height),
            480);

        bool clampToImage = ReadBoolean(
            block,
            nameof(CropBlockProperties.ClampToImage),
            true);

        // Example on a 640×480 image: x = 600 with width = 100 becomes width 40, and x = -5
        // becomes 0. If the image has zero width or height, the upper bound is below the lower one
        // and Math.Clamp throws ArgumentException.
        if (clampToImage)
        {
            x = Math.Clamp(x, 0, input.Width - 1);
            y = Math.Clamp(y, 0, input.Height - 1);

            width = Math.Clamp(width, 1, input.Width - x);
            height = Math.Clamp(height, 1, input.Height - y);
        }

        // After clamping on a non-empty image these checks always pass, so in practice they reject
        // values only when clamping is off.
        if (x < 0 || y < 0)
        {
            throw new InvalidOperationException(
                $"Координаты области вырезания не могут быть отрицательными. " +
                $"Заданы X = {x}, Y = {y}.");
        }

        if (width <= 0 || height <= 0)
        {
            throw new InvalidOperationException(
                $"Размеры области вырезания должны быть больше нуля. " +
                $"Заданы ширина = {width}, высота = {height}.");
        }

        // With clamping off, x = 600 and width = 100 on a 640-wide image reach 700 and throw here.
        if (x + width > input.Width)
        {
            throw new InvalidOperationException(
                $"Область вырезания выходит за правую границу изображения. " +
                $"X = {x}, ширина = {width}, " +
                $"ширина изображения = {input.Width}.");
        }

        if (y + height > input.Height)
        {
            throw new InvalidOperationException(
                $"Область вырезания выходит за нижнюю границу изображения. " +
                $"Y = {y}, высота = {height}, " +
                $"высота изображения = {input.Height}.");
        }

        var rectangle = new OpenCvSharp.Rect(
            x,
            y,
            width,
            height);

        // The region Mat shares memory with the input. Clone makes the output independent of later
        // changes to the input, and the region itself is released on return.
        using var region = new Mat(
            input,
            rectangle);
        return region.Clone();
    }

    /// <summary>
    /// Blank or whitespace-only text returns the default before int.TryParse is attempted.
    /// </summary>
    private static int ReadInt32(
        ProjectBlock block,
        string key,
        int defaultValue)
    {
        string? text = block.Parameters.Find(parameter => parameter.Name == key)?.Value;

        if (string.IsNullOrWhiteSpace(text))
        {
            return defaultValue;
        }

        return int.TryParse(text, out int value)
            ? value
            : defaultValue;
    }

    /// <summary>
    /// bool.TryParse accepts "true" or "false" in any letter case; other text such as "1" or "yes"
    /// yields the default.
    /// </summary>
    private static bool ReadBoolean(
        ProjectBlock block,
        string key,
        bool defaultValue)
    {
        string? text = block.Parameters.Find(parameter => parameter.Name == key)?.Value;

        if (string.IsNullOrWhiteSpace(text))
        {
            return defaultValue;
        }

        return bool.TryParse(text, out bool value)
            ? value
            : defaultValue;
    }
}
