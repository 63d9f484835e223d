/*
 * Turns a crop block's X, Y, width and height into an OpenCV rectangle for a given image.
 * ValidateParameters rejects negative coordinates and sizes below 1. CreateCropRectangle then
 * either requires the whole region to lie inside the image, or, when clamping is on, trims the
 * width and height to the space right of X and below Y.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Исполняет блок вырезания прямоугольной 
/// области из изображения.
/// </summary>
public sealed partial class CropExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Уникальный тип блока.
    /// </summary>
    public string BlockType => "Crop";

    private static Rect CreateCropRectangle(
        Mat input,
        int x,
        int y,
        int width,
        int height,
        bool clampToImage)
    {
        // In strict mode the region must fit as given; otherwise an ArgumentException names the
        // region and the image size.
        if (!clampToImage)
        {
            ValidateRectangleInsideImage(
                input,
                x,
                y,
                width,
                height);

            return new Rect(
                x,
                y,
                width,
                height);
        }

        // Clamping can shorten the region but cannot move its start, so a start point outside the
        // image is still an error.
        if (x >= input.Width || y >= input.Height)
        {
            throw new ArgumentException(
                $"Начальная точка области " +
                $"({x}, {y}) находится за " +
                $"границами изображения " +
                $"{input.Width} × {input.Height}.");
        }

        // Example: on a 640×480 image with X=600, Y=0, width 100 and height 480, 40 columns
        // remain, so the result is 40×480.
        int availableWidth = input.Width - x;
        int availableHeight = input.Height - y;

        int clampedWidth = Math.Min(
            width,
            availableWidth);

        int clampedHeight = Math.Min(
            height,
            availableHeight);

        // Reached when the requested width or height was below 1, since the remaining space is at
        // least 1 once the start check passes.
        if (clampedWidth < 1 || clampedHeight < 1)
        {
            throw new ArgumentException(
                "После ограничения по границам " +
                "область обрезки получилась пустой.");
        }

        return new Rect(
            x,
            y,
            clampedWidth,
            clampedHeight);
    }

    private static void ValidateRectangleInsideImage(
        Mat input,
        int x,
        int y,
        int width,
        int height)
    {
        // The sums use long so that, for example, X=2000000000 with width 500000000 does not wrap
        // to a negative int and pass the check.
        long right =
            (long)x + width;

        long bottom =
            (long)y + height;

        bool insideImage =
            x < input.Width &&
            y < input.Height &&
            right <= input.Width &&
            bottom <= input.Height;

        if (!insideImage)
        {
            throw new ArgumentException(
                $"Область X={x}, Y={y}, " +
                $"Width={width}, Height={height} " +
                $"выходит за границы изображения " +
                $"{input.Width} × {input.Height}.");
        }
    }

    /// <summary>
    /// Checks run in the order X, Y, width, height, so only the first failing value is reported.
    /// </summary>
    private static void ValidateParameters(
        int x,
        int y,
        int width,
        int height)
    {
        if (x < 0)
        {
            throw new ArgumentException(
                "Координата X не может " +
                "быть отрицательной.");
        }

        if (y < 0)
        {
            throw new ArgumentException(
                "Координата Y не может " +
                "быть отрицательной.");
        }

        if (width < 1)
        {
            throw new ArgumentException(
                "Ширина области должна " +
                "быть больше нуля.");
        }

        if (height < 1)
        {
            throw new ArgumentException(
                "Высота области должна " +
                "быть больше нуля.");
        }
    }
}
