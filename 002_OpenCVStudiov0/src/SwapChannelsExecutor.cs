/*
 * Builds a three-channel collection by taking each channel index from either the first or the
 * second input image. Execute validates both inputs, reads the three SwapChannel flags and splits
 * both images. It then picks one Mat per index, disposes the channels it did not pick, and hands
 * the picked ones to PipelineContext.ReplaceChannels before setting ResultText. Each split Mat is
 * either passed to the context, disposed as unused, or disposed in the finally block if an
 * exception interrupts the sequence.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Executor: разбивает два трёхканальных изображения на каналы,
/// обменивает выбранные каналы между ними и передаёт результат в коллекцию каналов.
/// </summary>
internal sealed class SwapChannelsExecutor : IChannelCollectionBlockExecutor
{
    public string BlockType => "SwapChannels";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // Validation runs before any Split, so a bad input throws before any channel Mats are
        // allocated.
        ValidateInputs(context, block);

        bool swapChannel0 = projectManager.GetBlockParameter(
            block.Id,
            "SwapChannel0",
            false);

        bool swapChannel1 = projectManager.GetBlockParameter(
            block.Id,
            "SwapChannel1",
            false);

        bool swapChannel2 = projectManager.GetBlockParameter(
            block.Id,
            "SwapChannel2",
            false);

        // Nullable locals let the finally block release whatever was allocated up to the point of
        // failure.
        Mat[]? firstChannels = null;
        Mat[]? secondChannels = null;
        Mat[]? output = null;

        try
        {
            firstChannels = Cv2.Split(context.Image);
            secondChannels = Cv2.Split(context.SecondImage);

            ValidateChannels(firstChannels, secondChannels, block);

            // Example: with only SwapChannel1 on, output is [first[0], second[1], first[2]].
            output =
            [
                swapChannel0 ? secondChannels[0] : firstChannels[0],
                swapChannel1 ? secondChannels[1] : firstChannels[1],
                swapChannel2 ? secondChannels[2] : firstChannels[2]
            ];

            // Continuing that example, this disposes second[0], first[1] and second[2], the three
            // Mats not placed in output.
            DisposeUnusedChannels(
                firstChannels,
                secondChannels,
                swapChannel0,
                swapChannel1,
                swapChannel2);

            context.ReplaceChannels(output);
            // The context now holds these Mats; clearing the local keeps the finally block from
            // disposing channels the context still uses.
            output = null;

            // Выбранные каналы переданы в context.ReplaceChannels, остальные уже освобождены;
            // их больше нельзя освобождать через локальные ссылки.
            firstChannels = null;
            secondChannels = null;

            context.ResultText = CreateResultText(
                swapChannel0,
                swapChannel1,
                swapChannel2);
        }
        finally
        {
            DisposeChannels(firstChannels);
            DisposeChannels(secondChannels);
            DisposeChannels(output);
        }
    }

    /// <summary>
    /// The checks run in this order: presence, channel count, size, then type, and the first one
    /// that fails sets the message. Comparing Type() covers both depth and channel count, so
    /// three-channel images with different bit depths are rejected at the last check.
    /// </summary>
    private static void ValidateInputs(PipelineContext context, ProjectBlock block)
    {
        if (!context.HasImage)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» не получил изображение на первом входе.");
        }

        if (!context.HasSecondImage)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» не получил изображение на втором входе.");
        }

        Mat first = context.Image;
        Mat second = context.SecondImage;

        if (first.Channels() != 3)
        {
            throw new InvalidOperationException(
                $"Первое изображение блока «{block.Name}» должно содержать три канала.\r\n\r\nПолучено каналов: {first.Channels()}.");
        }

        if (second.Channels() != 3)
        {
            throw new InvalidOperationException(
                $"Второе изображение блока «{block.Name}» должно содержать три канала.\r\n\r\nПолучено каналов: {second.Channels()}.");
        }

        if (first.Size() != second.Size())
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» требует изображения одинакового размера.\r\n\r\nПервое: {first.Width} × {first.Height}\r\nВторое: {second.Width} × {second.Height}");
        }

        if (first.Type() != second.Type())
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» требует изображения одинакового типа.\r\n\r\nПервое: {first.Type()}\r\nВторое: {second.Type()}");
        }
    }

    /// <summary>
    /// Guards the fixed indices 0 to 2 used to build output, so a split with any other count throws
    /// before an index is read.
    /// </summary>
    private static void ValidateChannels(
        Mat[] firstChannels,
        Mat[] secondChannels,
        ProjectBlock block)
    {
        if (firstChannels.Length != 3)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» ожидал три канала первого изображения, но получил {firstChannels.Length}.");
        }

        if (secondChannels.Length != 3)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» ожидал три канала второго изображения, но получил {secondChannels.Length}.");
        }
    }

    private static void DisposeUnusedChannels(
        Mat[] firstChannels,
        Mat[] secondChannels,
        bool swapChannel0,
        bool swapChannel1,
        bool swapChannel2)
    {
        DisposeUnusedChannel(firstChannels, secondChannels, 0, swapChannel0);
        DisposeUnusedChannel(firstChannels, secondChannels, 1, swapChannel1);
        DisposeUnusedChannel(firstChannels, secondChannels, 2, swapChannel2);
    }

    /// <summary>
    /// Exactly one of the two Mats at this index is disposed: the first image's when the channel is
    /// taken from the second image, otherwise the second image's.
    /// </summary>
    private static void DisposeUnusedChannel(
        Mat[] firstChannels,
        Mat[] secondChannels,
        int channelIndex,
        bool takeFromSecondImage)
    {
        if (takeFromSecondImage)
            firstChannels[channelIndex].Dispose();
        else
            secondChannels[channelIndex].Dispose();
    }

    /// <summary>
    /// Null is accepted so the finally block can pass arrays that were never created or were
    /// already handed off.
    /// </summary>
    private static void DisposeChannels(Mat[]? channels)
    {
        if (channels == null)
            return;

        foreach (Mat channel in channels)
            channel.Dispose();
    }

    /// <summary>
    /// Example: with SwapChannel0 on and the others off, the text reports channel 0 from the second
    /// image and channels 1 and 2 from the first.
    /// </summary>
    private static string CreateResultText(
        bool swapChannel0,
        bool swapChannel1,
        bool swapChannel2)
    {
        string source0 = swapChannel0 ? "второе изображение" : "первое изображение";
        string source1 = swapChannel1 ? "второе изображение" : "первое изображение";
        string source2 = swapChannel2 ? "второе изображение" : "первое изображение";

        return $"Сформирована коллекция каналов.\r\nКанал 0: {source0}.\r\nКанал 1: {source1}.\r\nКанал 2: {source2}.";
    }
}
