/*
 * Converts a block's image between colour spaces with Cv2.CvtColor. Execute reads the stored
 * conversion mode, BGR to grey by default, and checks that the input has 8-bit depth and the
 * channel count that mode expects. It maps the mode to an OpenCV conversion code and returns a new
 * Mat that the caller owns. Every failure throws before anything is returned, and the output Mat
 * is disposed when conversion fails.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Исполняет блок преобразования цветового пространства CvtColor.
/// </summary>
public sealed partial class CvtColorExecutor : IImageBlockExecutor
{
    public string BlockType => "CvtColor";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        // All three arguments are required; the block supplies its id for the parameter lookup and
        // its name for error messages.
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок CvtColor передано пустое изображение.",
                nameof(input));
        }

        ColorConversionMode mode =
            projectManager.GetBlockParameter(
                block.Id,
                "ConversionMode",
                ColorConversionMode.BgrToGray);

        // Validation runs before the output Mat exists, so a rejected input allocates nothing. It
        // also throws first, through GetRequiredInputChannels, for a mode outside the known set.
        ValidateInput(input, mode, block);

        ColorConversionCodes code = GetConversionCode(mode);

        Mat output = new();

        // If conversion throws or yields an empty image, the catch disposes the output so its
        // native memory is not left to the finalizer, then rethrows the original exception.
        try
        {
            Cv2.CvtColor(input, output, code);

            // An empty result counts as a failure and goes through the catch below.
            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    private static void ValidateInput(
        Mat input,
        ColorConversionMode mode,
        ProjectBlock block)
    {
        // Example: BgraToBgr needs 4 channels, so a 3-channel BGR image fails with a message
        // listing the mode and both counts.
        int requiredChannels =
            GetRequiredInputChannels(mode);

        int actualChannels =
            input.Channels();

        if (actualChannels != requiredChannels)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» не может выполнить выбранное " +
                $"преобразование.\n\n" +
                $"Режим: {GetDisplayName(mode)}\n" +
                $"Требуется каналов: {requiredChannels}\n" +
                $"Получено каналов: {actualChannels}");
        }

        // Depth is checked after channels, so a 16-bit image with the wrong channel count reports
        // the channel error.
        if (input.Depth() != MatType.CV_8U)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» сейчас поддерживает только " +
                $"изображения с глубиной CV_8U.\n\n" +
                $"Получено: {input.Type()}");
        }
    }

    /// <summary>
    /// Counts are for the input only: BgrToBgra takes 3 channels and produces 4, and GrayToBgr
    /// takes 1 and produces 3.
    /// </summary>
    private static int GetRequiredInputChannels(ColorConversionMode mode)
    {
        return mode switch
        {
            ColorConversionMode.GrayToBgr => 1,

            ColorConversionMode.HsvToBgr => 3,
            ColorConversionMode.HlsToBgr => 3,
            ColorConversionMode.LabToBgr => 3,
            ColorConversionMode.YCrCbToBgr => 3,

            ColorConversionMode.RgbToBgr => 3,
            ColorConversionMode.BgraToBgr => 4,

            ColorConversionMode.BgrToGray => 3,

            ColorConversionMode.BgrToHsv => 3,
            ColorConversionMode.BgrToHls => 3,
            ColorConversionMode.BgrToLab => 3,
            ColorConversionMode.BgrToYCrCb => 3,

            ColorConversionMode.BgrToRgb => 3,
            ColorConversionMode.BgrToBgra => 3,

            _ => throw new ArgumentOutOfRangeException(
                nameof(mode),
                mode,
                "Неизвестный режим преобразования."),
        };
    }

    /// <summary>
    /// Each mode maps to one OpenCV code. For 8-bit images OpenCV stores HSV and HLS hue halved, in
    /// 0..179.
    /// </summary>
    private static ColorConversionCodes GetConversionCode(
        ColorConversionMode mode)
    {
        // An unknown mode would throw here too, but ValidateInput has already rejected it.
        return mode switch
        {
            ColorConversionMode.BgrToGray =>
                ColorConversionCodes.BGR2GRAY,

            ColorConversionMode.GrayToBgr =>
                ColorConversionCodes.GRAY2BGR,

            ColorConversionMode.BgrToHsv =>
                ColorConversionCodes.BGR2HSV,

            ColorConversionMode.HsvToBgr =>
                ColorConversionCodes.HSV2BGR,

            ColorConversionMode.BgrToHls =>
                ColorConversionCodes.BGR2HLS,

            ColorConversionMode.HlsToBgr =>
                ColorConversionCodes.HLS2BGR,

            ColorConversionMode.BgrToLab =>
                ColorConversionCodes.BGR2Lab,

            ColorConversionMode.LabToBgr =>
                ColorConversionCodes.Lab2BGR,

            ColorConversionMode.BgrToYCrCb =>
                ColorConversionCodes.BGR2YCrCb,

            ColorConversionMode.YCrCbToBgr =>
                ColorConversionCodes.YCrCb2BGR,

            ColorConversionMode.BgrToRgb =>
                ColorConversionCodes.BGR2RGB,

            ColorConversionMode.RgbToBgr =>
                ColorConversionCodes.RGB2BGR,

            ColorConversionMode.BgrToBgra =>
                ColorConversionCodes.BGR2BGRA,

            ColorConversionMode.BgraToBgr =>
                ColorConversionCodes.BGRA2BGR,

            _ => throw new ArgumentOutOfRangeException(
                nameof(mode),
                mode,
                "Неизвестный режим преобразования."),
        };
    }

    /// <summary>
    /// Builds the label shown in the channel-mismatch message; the ToString fallback covers any
    /// mode not listed.
    /// </summary>
    private static string GetDisplayName(
        ColorConversionMode mode)
    {
        return mode switch
        {
            ColorConversionMode.BgrToGray
                => "BGR → Gray",

            ColorConversionMode.GrayToBgr
                => "Gray → BGR",

            ColorConversionMode.BgrToHsv
                => "BGR → HSV",

            ColorConversionMode.HsvToBgr
                => "HSV → BGR",

            ColorConversionMode.BgrToHls
                => "BGR → HLS",

            ColorConversionMode.HlsToBgr
                => "HLS → BGR",

            ColorConversionMode.BgrToLab
                => "BGR → Lab",

            ColorConversionMode.LabToBgr
                => "Lab → BGR",

            ColorConversionMode.BgrToYCrCb
                => "BGR → YCrCb",

            ColorConversionMode.YCrCbToBgr
                => "YCrCb → BGR",

            ColorConversionMode.BgrToRgb
                => "BGR → RGB",

            ColorConversionMode.RgbToBgr
                => "RGB → BGR",

            ColorConversionMode.BgrToBgra
                => "BGR → BGRA",

            ColorConversionMode.BgraToBgr
                => "BGRA → BGR",

            _ => mode.ToString(),
        };
    }
}
