/*
 * Runs Canny edge detection for one block. Execute reads the thresholds, aperture size and L2 flag
 * from the block's parameters, with defaults 50, 150, 3 and false, and validates them.
 * PrepareGrayInput then builds a one-channel copy for Canny to read. The gray copy is disposed
 * when Execute returns. The edge Mat is returned to the caller, or disposed if anything fails
 * first. Bad parameters are rejected before any image work starts.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Executes the reusable Canny image block.
/// Runs Canny edge detection on a single-channel image. The thresholds and aperture are checked
/// before any colour conversion.
/// </summary>
public sealed partial class CannyExecutor : IImageBlockExecutor
{
    /// <inheritdoc />
    public string BlockType => "Canny";

    /// <inheritdoc />
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
        {
            throw new ArgumentException(
                "В Canny передано пустое изображение.",
                nameof(input));
        }

        // A missing threshold falls back to 50, and the upper default of 150 keeps the pair
        // ordered, so an untouched block passes ValidateParameters.
        double threshold1 = projectManager.GetBlockParameter(
            block.Id,
            "Threshold1",
            50.0);

        double threshold2 = projectManager.GetBlockParameter(
            block.Id,
            "Threshold2",
            150.0);

        int apertureSize = projectManager.GetBlockParameter(
            block.Id,
            "ApertureSize",
            3);

        bool l2Gradient = projectManager.GetBlockParameter(
            block.Id,
            "L2Gradient",
            false);

        ValidateParameters(
            threshold1,
            threshold2,
            apertureSize);

        using Mat grayInput = PrepareGrayInput(input);

        // Created before the try so the catch can dispose it if Canny throws or yields an empty
        // Mat; on success the caller owns it.
        Mat output = new();

        try
        {
            Cv2.Canny(
                grayInput,
                output,
                threshold1,
                threshold2,
                apertureSize,
                l2Gradient);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "Canny вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Prepares a one-channel image for Canny, converting through grayscale when needed.
    /// </summary>
    /// <param name="input">Source image.</param>
    /// <returns>One-channel result owned by the caller.</returns>
    private static Mat PrepareGrayInput(Mat input)
    {
        // A one-channel input is cloned rather than returned, because Execute disposes the
        // prepared Mat through using and must not free the caller's input.
        if (input.Channels() == 1)
        {
            return input.Clone();
        }

        Mat gray = new();

        try
        {
            // Three channels are treated as BGR and four as BGRA; any other count, such as 2,
            // reaches the NotSupportedException and the catch frees gray.
            if (input.Channels() == 3)
            {
                Cv2.CvtColor(
                    input,
                    gray,
                    ColorConversionCodes.BGR2GRAY);

                return gray;
            }

            if (input.Channels() == 4)
            {
                Cv2.CvtColor(
                    input,
                    gray,
                    ColorConversionCodes.BGRA2GRAY);

                return gray;
            }

            throw new NotSupportedException(
                $"Canny не поддерживает изображение с числом каналов {input.Channels()}.");
        }
        catch
        {
            gray.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Validates Canny parameters before calling OpenCV.
    /// </summary>
    /// <param name="threshold1">Lower hysteresis threshold.</param>
    /// <param name="threshold2">Upper hysteresis threshold.</param>
    /// <param name="apertureSize">Sobel aperture size.</param>
    private static void ValidateParameters(
        double threshold1,
        double threshold2,
        int apertureSize)
    {
        // Thresholds need only be finite and non-negative here, with no upper limit. Equal
        // thresholds pass because only threshold2 < threshold1 is rejected, so 100 and 100 are
        // accepted.
        if (double.IsNaN(threshold1) ||
            double.IsInfinity(threshold1) ||
            threshold1 < 0.0)
        {
            throw new ArgumentException(
                "Нижний порог Canny указан неправильно.");
        }

        if (double.IsNaN(threshold2) ||
            double.IsInfinity(threshold2) ||
            threshold2 < 0.0)
        {
            throw new ArgumentException(
                "Верхний порог Canny указан неправильно.");
        }

        if (threshold2 < threshold1)
        {
            throw new ArgumentException(
                "Верхний порог Canny не должен быть меньше нижнего.");
        }

        // Any aperture other than 3, 5 or 7, such as 4, throws here before OpenCV is called.
        if (apertureSize != 3 &&
            apertureSize != 5 &&
            apertureSize != 7)
        {
            throw new ArgumentException(
                "Размер Sobel может быть только 3, 5 или 7.");
        }
    }
}
