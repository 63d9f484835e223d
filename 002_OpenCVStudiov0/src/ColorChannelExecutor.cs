using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Executes the reusable Extract Channel block.
/// Converts a three-channel BGR image into the chosen colour space and returns one of its channels
/// as a new single-channel Mat.
/// </summary>
public sealed partial class ColorChannelExecutor : IImageBlockExecutor
{
    /// <inheritdoc />
    public string BlockType => "ColorChannel";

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
                "В блок ColorChannel передано пустое изображение.",
                nameof(input));
        }

        ColorSpaceMode colorSpace = projectManager.GetBlockParameter(
            block.Id,
            "ColorSpace",
            ColorSpaceMode.BGR);

        int channel = projectManager.GetBlockParameter(
            block.Id,
            "Channel",
            0);

        // Only the channel index is validated up front; an unknown colour space throws inside
        // ConvertColorSpace.
        ValidateChannel(channel);

        using Mat converted = ConvertColorSpace(
            input,
            colorSpace);

        Mat output = new();

        // If ExtractChannel throws, output is not disposed because this call is outside any try
        // block.
        Cv2.ExtractChannel(
            converted,
            output,
            channel);

        if (output.Empty())
        {
            output.Dispose();

            throw new InvalidOperationException(
                $"Не удалось извлечь канал {channel} из цветового пространства {colorSpace}.");
        }

        return output;
    }

    /// <summary>
    /// Converts an image from project BGR to the requested color space.
    /// </summary>
    /// <param name="input">Source BGR image.</param>
    /// <param name="colorSpace">Requested color space.</param>
    /// <returns>Converted 3-channel image owned by the caller.</returns>
    private static Mat ConvertColorSpace(
        Mat input,
        ColorSpaceMode colorSpace)
    {
        // BGR input is copied rather than converted, so the caller can dispose the result without
        // affecting input.
        if (colorSpace == ColorSpaceMode.BGR)
        {
            return input.Clone();
        }

        Mat converted = new();

        // The switch runs after converted is allocated, so an unknown colour space throws without
        // disposing it.
        ColorConversionCodes conversionCode = colorSpace switch
        {
            ColorSpaceMode.HSV =>
                ColorConversionCodes.BGR2HSV,

            ColorSpaceMode.HLS =>
                ColorConversionCodes.BGR2HLS,

            ColorSpaceMode.Lab =>
                ColorConversionCodes.BGR2Lab,

            ColorSpaceMode.YCrCb =>
                ColorConversionCodes.BGR2YCrCb,

            _ =>
                throw new ArgumentOutOfRangeException(
                    nameof(colorSpace),
                    colorSpace,
                    "Неизвестное цветовое пространство.")
        };

        // These BGR conversion codes assume three-channel input; no channel-count check is made
        // first.
        Cv2.CvtColor(
            input,
            converted,
            conversionCode);

        return converted;
    }

    /// <summary>
    /// Validates the requested channel index.
    /// </summary>
    /// <param name="channel">Zero-based channel index.</param>
    private static void ValidateChannel(int channel)
    {
        if (channel is < 0 or > 2)
        {
            throw new ArgumentOutOfRangeException(
                nameof(channel),
                channel,
                "Номер канала должен находиться в диапазоне от 0 до 2.");
        }
    }
}
