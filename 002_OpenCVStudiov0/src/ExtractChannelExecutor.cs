/*
 * Pulls a single channel out of the incoming image as a new one-channel Mat, using the
 * ChannelIndex stored for the block. The index is checked against the input's real channel count
 * before Cv2.ExtractChannel runs. The output Mat is disposed if extraction fails and otherwise
 * handed to the caller.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class ExtractChannelExecutor : IImageBlockExecutor
{
    public string BlockType => "ExtractChannel";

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
                "В блок извлечения канала передано пустое изображение.",
                nameof(input));
        }

        var channelIndex = projectManager.GetBlockParameter(
            block.Id,
            "ChannelIndex",
            0);

        // The property grid allows 0..3, but a three-channel BGR image only has channels 0..2, so
        // index 3 is rejected here with a message listing the valid range.
        ValidateChannelIndex(input, channelIndex, block);

        var output = new Mat();

        try
        {
            Cv2.ExtractChannel(
                src: input,
                dst: output,
                coi: channelIndex);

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

    private static void ValidateChannelIndex(
        Mat input,
        int channelIndex,
        ProjectBlock block)
    {
        var channels = input.Channels();

        if (channels <= 0)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» получил изображение без каналов.");
        }

        // For a three-channel input with channelIndex 3, the test 3 >= 3 fails and the message
        // reports the range 0–2.
        if (channelIndex < 0 || channelIndex >= channels)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» не может извлечь выбранный канал.\n\n" +
                $"Выбран канал: {channelIndex}\n" +
                $"Количество каналов изображения: {channels}\n\n" +
                $"Допустимый диапазон: 0–{channels - 1}");
        }
    }
}
