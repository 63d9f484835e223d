/*
 * Builds one image from the context's channel collection. It requires exactly three non-empty,
 * single-channel Mats of equal size and merges them in list order with Cv2.Merge. It then installs
 * the result as the context image and sets a result message. The output stays in a local until
 * ReplaceImage receives it, and the local is then set to null. As a result, the finally block
 * disposes the output only when an exception kept it from reaching the context. The input channel
 * Mats are left as they are.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Turns the context's channel collection back into a single BGR image and replaces the context
/// image with it.
/// Merges the context channel collection into one multichannel image, which then becomes the
/// current image.
/// </summary>
internal sealed partial class MergeChannelsExecutor : IChannelCollectionBlockExecutor
{
    public string BlockType => "MergeChannels";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (!context.HasChannels)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» не получил коллекцию каналов.");
        }

        IReadOnlyList<Mat> channels =
            context.Channels;

        // The count check comes before ValidateChannels, which indexes channels[0]; with exactly
        // three entries that index always exists.
        if (channels.Count != 3)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» требует 3 канала.\n\n" +
                $"Получено: {channels.Count}");
        }

        ValidateChannels(
            channels,
            block);

        Mat output =
            new Mat();

        try
        {
            // The list is copied to an array for the call; list entry 0 becomes the first channel
            // of the output and entry 2 the last.
            Cv2.Merge(
                channels.ToArray(),
                output);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» создал пустое изображение.");
            }

            context.ReplaceImage(output);
            // Clearing the local stops the finally block from disposing the Mat just handed to the
            // context.
            output = null!;

            context.ResultText =
                "Каналы объединены в цветное изображение BGR.";
        }
        finally
        {
            // The local is non-null here only when Merge, the empty check or ReplaceImage threw
            // before it was cleared.
            output?.Dispose();
        }
    }

    private static void ValidateChannels(
        IReadOnlyList<Mat> channels,
        ProjectBlock block)
    {
        // The first channel's size is the reference; the loop also compares that channel with
        // itself, which always matches.
        Size expectedSize =
            channels[0].Size();

        foreach (Mat channel in channels)
        {
            // Checks run per channel in this order, so an empty channel is reported as empty
            // rather than as a channel-count or size mismatch.
            if (channel.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» получил пустой канал.");
            }

            if (channel.Channels() != 1)
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» принимает " +
                    "только одноканальные изображения.");
            }

            if (channel.Size() != expectedSize)
            {
                throw new InvalidOperationException(
                    "Размеры каналов не совпадают.");
            }
        }
    }
}
