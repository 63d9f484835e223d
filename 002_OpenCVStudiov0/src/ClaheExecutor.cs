using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Executes the reusable Contrast Limited Adaptive Histogram Equalization block.
/// </summary>
public sealed partial class ClaheExecutor : IImageBlockExecutor
{
    /// <inheritdoc />
    public string BlockType => "CLAHE";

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
                "В блок CLAHE передано пустое изображение.",
                nameof(input));
        }

        double clipLimit = projectManager.GetBlockParameter(
            block.Id,
            "ClipLimit",
            2.0);

        int tileGridWidth = projectManager.GetBlockParameter(
            block.Id,
            "TileGridWidth",
            8);

        int tileGridHeight = projectManager.GetBlockParameter(
            block.Id,
            "TileGridHeight",
            8);

        ValidateParameters(
            clipLimit,
            tileGridWidth,
            tileGridHeight);

        using Mat grayInput = PrepareGrayInput(input);

        Mat output = new();

        try
        {
            using CLAHE clahe = Cv2.CreateCLAHE(
                clipLimit,
                new Size(tileGridWidth, tileGridHeight));

            clahe.Apply(grayInput, output);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "CLAHE вернул пустое изображение.");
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
    /// Prepares a single-channel byte image suitable for CLAHE.
    /// </summary>
    /// <param name="input">Source image.</param>
    /// <returns>One-channel image owned by the caller.</returns>
    private static Mat PrepareGrayInput(Mat input)
    {
        if (input.Channels() == 1)
        {
            return EnsureByteImage(input);
        }

        Mat converted = new();

        try
        {
            switch (input.Channels())
            {
                case 3:
                    Cv2.CvtColor(
                        input,
                        converted,
                        ColorConversionCodes.BGR2GRAY);
                    break;

                case 4:
                    Cv2.CvtColor(
                        input,
                        converted,
                        ColorConversionCodes.BGRA2GRAY);
                    break;

                default:
                    throw new NotSupportedException(
                        $"CLAHE не поддерживает изображение с количеством каналов: {input.Channels()}.");
            }

            // Conversion to gray keeps the source depth, so 16-bit or float input still needs a
            // byte conversion.
            if (converted.Type() == MatType.CV_8UC1)
            {
                return converted;
            }

            Mat normalized = new();

            try
            {
                // The value range is stretched to 0..255, so a 16-bit range of 1000..2000 keeps its
                // levels instead of saturating at 255.
                Cv2.Normalize(
                    converted,
                    normalized,
                    0,
                    255,
                    NormTypes.MinMax,
                    MatType.CV_8U);

                return normalized;
            }
            catch
            {
                normalized.Dispose();
                throw;
            }
            finally
            {
                // This finally disposes converted on both paths, and the outer catch can dispose
                // it again when Normalize fails.
                converted.Dispose();
            }
        }
        catch
        {
            converted.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Ensures an already single-channel image has CV_8UC1 type for CLAHE.
    /// </summary>
    /// <param name="input">One-channel image.</param>
    /// <returns>Byte-depth one-channel image owned by the caller.</returns>
    private static Mat EnsureByteImage(Mat input)
    {
        if (input.Type() == MatType.CV_8UC1)
        {
            // A clone is returned so that the caller's using block never disposes the input.
            return input.Clone();
        }

        Mat converted = new();

        try
        {
            Cv2.Normalize(input, converted, 0, 255, NormTypes.MinMax, MatType.CV_8U);
            return converted;
        }
        catch
        {
            converted.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Validates CLAHE parameters before OpenCV execution.
    /// </summary>
    /// <param name="clipLimit">Contrast limit.</param>
    /// <param name="tileGridWidth">Horizontal tile count.</param>
    /// <param name="tileGridHeight">Vertical tile count.</param>
    private static void ValidateParameters(
        double clipLimit,
        int tileGridWidth,
        int tileGridHeight)
    {
        if (double.IsNaN(clipLimit) ||
            double.IsInfinity(clipLimit) ||
            clipLimit <= 0.0 ||
            clipLimit > 100.0)
        {
            throw new ArgumentException(
                "ClipLimit должен быть больше 0 и не больше 100.");
        }

        if (tileGridWidth < 1 || tileGridWidth > 100)
        {
            throw new ArgumentException(
                "Количество областей по ширине должно быть от 1 до 100.");
        }

        if (tileGridHeight < 1 || tileGridHeight > 100)
        {
            throw new ArgumentException(
                "Количество областей по высоте должно быть от 1 до 100.");
        }
    }
}
