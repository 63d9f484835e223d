/*
 * Turns the pipeline's two image slots into two selected-channel images. Execute takes the main
 * image, and the second image or, if absent, the main image again. It reads the FirstChannel and
 * SecondChannel modes and has SelectChannel make a new Mat for each. Both results exist before
 * either slot is replaced, so a failed selection leaves the context's images unchanged.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Executes the color-channel selection block.
/// </summary>
internal sealed partial class ChannelSelectorExecutor : ITwoOutputPipelineBlockExecutor
{
    public string BlockType => "ChannelSelector";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (!context.HasImage)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» не получил основное изображение.");
        }

        Mat firstSource = context.Image;

        // With no second image both selections read the same Mat; SelectChannel only clones or
        // splits it, so neither selection changes it.
        Mat secondSource = context.HasSecondImage
            ? context.SecondImage
            : context.Image;

        ChannelSelectionMode firstMode =
            projectManager.GetBlockParameter(
                block.Id,
                "FirstChannel",
                ChannelSelectionMode.Original);

        ChannelSelectionMode secondMode =
            projectManager.GetBlockParameter(
                block.Id,
                "SecondChannel",
                ChannelSelectionMode.Original);

        // If the second selection throws, the catch below disposes firstResult.
        Mat firstResult = SelectChannel(firstSource, firstMode);

        Mat? secondResult = null;

        try
        {
            secondResult = SelectChannel(
                secondSource,
                secondMode);

            context.ReplaceImage(firstResult);
            context.ReplaceSecondImage(secondResult);

            context.ResultText =
                "Выбраны каналы изображений.";
        }
        catch
        {
            firstResult.Dispose();
            secondResult?.Dispose();
            throw;
        }
    }

    private static Mat SelectChannel(
        Mat source,
        ChannelSelectionMode mode)
    {
        if (mode == ChannelSelectionMode.Original)
        {
            // Original returns a full copy even for one- or four-channel images; only the other
            // modes require three channels.
            return source.Clone();
        }

        if (source.Channels() != 3)
        {
            throw new InvalidOperationException(
                "Выбор цветового канала возможен только для трехканального изображения BGR.");
        }

        Mat[] channels = Cv2.Split(source);

        try
        {
            // The mode's integer value indexes the split planes. The clone is taken before finally
            // disposes every plane, so the returned Mat outlives them.
            return channels[(int)mode].Clone();
        }
        finally
        {
            foreach (Mat channel in channels)
            {
                channel.Dispose();
            }
        }
    }
}
