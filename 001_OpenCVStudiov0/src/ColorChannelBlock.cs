using System.ComponentModel;
using OpenCvSharp;
using static OpenCvSharp.Cv2;

namespace OpenCVStudio_v0;

public sealed class ColorChannelBlockProperties
{
    [Category("Параметры")]
    [DisplayName("Цветовое пространство")]
    [Description("Цветовое пространство, из которого выделяется канал.")]
    public ColorSpaceMode ColorSpace { get; set; } = ColorSpaceMode.Lab;

    [Category("Параметры")]
    [DisplayName("Канал")]
    [Description("Номер канала от 0 до 2.")]
    public int Channel { get; set; } = 1;

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }
}

/// <summary>
/// Converts a three-channel BGR image into the chosen colour space and returns one of its channels
/// as a new single-channel Mat.
/// </summary>
public sealed class ColorChannelExecutor : IImageBlockExecutor
{
    public string BlockType => ColorChannelBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ColorSpaceMode colorSpace = ColorSpaceMode.Lab;

        // A name that doesn't match a ColorSpaceMode member falls back to Lab.
        if (Enum.TryParse(
                block.Parameters
                    .GetValueOrDefault("ColorSpace", ColorSpaceMode.Lab.ToString()),
                out ColorSpaceMode parsedColorSpace))
        {
            colorSpace = parsedColorSpace;
        }

        int channel = 1;

        if (int.TryParse(
                block.Parameters
                    .GetValueOrDefault("Channel", "1"),
                out int parsedChannel))
        {
            channel = parsedChannel;
        }

        // All the conversions below expect three-channel BGR input.
        if (input.Channels() != 3)
        {
            throw new InvalidOperationException(
                "На вход требуется цветное трёхканальное изображение.");
        }

        // The index selects a channel of the converted image; for Lab with channel 1 that is the a
        // channel.
        if (channel is < 0 or > 2)
        {
            throw new InvalidOperationException(
                $"Номер канала должен находиться в диапазоне от 0 до 2: {channel}.");
        }

        // BGR needs no conversion. A null code means the input is cloned unchanged.
        ColorConversionCodes? conversion =
            colorSpace switch
            {
                ColorSpaceMode.BGR => null,

                ColorSpaceMode.HSV => ColorConversionCodes.BGR2HSV,

                ColorSpaceMode.HLS => ColorConversionCodes.BGR2HLS,

                ColorSpaceMode.Lab => ColorConversionCodes.BGR2Lab,

                ColorSpaceMode.XYZ => ColorConversionCodes.BGR2XYZ,

                ColorSpaceMode.YCrCb => ColorConversionCodes.BGR2YCrCb,

                _ => throw new NotSupportedException(
                    $"Неизвестное цветовое пространство: {colorSpace}")
            };

        using Mat converted =
            conversion is null
                ? input.Clone()
                : new Mat();

        if (conversion is not null)
        {
            Cv2.CvtColor(
                input,
                converted,
                conversion.Value);
        }

        // Split allocates one Mat per channel, and the finally block disposes all of them. The
        // chosen channel is therefore cloned before it is returned.
        Mat[] channels =
            Cv2.Split(converted);

        try
        {
            Mat output =
                channels[channel].Clone();

            return output;
        }
        finally
        {
            foreach (Mat item in channels)
            {
                item.Dispose();
            }
        }
    }
}
