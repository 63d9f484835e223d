/*
 * Reorders the channels of a non-empty three-channel image using three stored indices, one per
 * output channel, with defaults 2, 1 and 0. Indices outside 0–2 throw here, unlike in
 * MixChannelsBlockProperties, which clamps them. The output is allocated with the input's rows,
 * columns and type before the call and returned to the caller. If MixChannels or the empty-result
 * check throws, the output is disposed and the exception rethrown.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Reorders the three channels of one image. Channels can repeat; mapping 0, 0, 0 copies input
/// channel 0 into all three outputs.
/// Reorders the channels of a three-channel image. For example, indices 2, 1, 0 swap the first
/// and last channel.
/// </summary>
public sealed partial class MixChannelsExecutor :
    IImageBlockExecutor
{
    public string BlockType =>
        "MixChannels";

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
                "В блок MixChannels передано пустое изображение.",
                nameof(input));
        }

        // Rejects images with any other channel count, because the mapping pairs use input and
        // output channels 0 to 2 only.
        if (input.Channels() != 3)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» требует трёхканальное изображение.\n\n" +
                $"Получено каналов: {input.Channels()}");
        }

        int channel0 =
            projectManager.GetBlockParameter(
                block.Id,
                "Channel0",
                2);

        int channel1 =
            projectManager.GetBlockParameter(
                block.Id,
                "Channel1",
                1);

        int channel2 =
            projectManager.GetBlockParameter(
                block.Id,
                "Channel2",
                0);

        // Validation runs before the output is allocated, so a bad index throws with nothing to
        // dispose.
        ValidateChannels(
            channel0,
            channel1,
            channel2,
            block);

        // Cv2.MixChannels writes into existing destination matrices, so the output must already
        // have the right size and channel count before the call.
        Mat output = new Mat(
            input.Rows,
            input.Cols,
            input.Type());

        try
        {
            // Pairs of (input channel, output channel): with the defaults the array is {2, 0, 1,
            // 1, 0, 2}, so input 2 goes to output 0, input 1 stays at 1 and input 0 goes to output
            // 2.
            int[] mapping =
            {
                channel0, 0,
                channel1, 1,
                channel2, 2
            };

            Cv2.MixChannels(
                new[] { input },
                new[] { output },
                mapping);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            // Disposes the output only on failure; the bare throw keeps the original exception.
            output.Dispose();
            throw;
        }
    }

    private static void ValidateChannels(
        int channel0,
        int channel1,
        int channel2,
        ProjectBlock block)
    {
        // An index of 3 or more would name a channel that the single three-channel input does not
        // have.
        if (channel0 < 0 || channel0 > 2)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: канал 0 должен быть в диапазоне 0-2. Получено: {channel0}");
        }

        if (channel1 < 0 || channel1 > 2)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: канал 1 должен быть в диапазоне 0-2. Получено: {channel1}");
        }

        if (channel2 < 0 || channel2 > 2)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: канал 2 должен быть в диапазоне 0-2. Получено: {channel2}");
        }
    }
}
