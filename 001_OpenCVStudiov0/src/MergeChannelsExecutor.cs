using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Merges the context channel collection into one multichannel image, which then becomes the
    /// current image.
    /// </summary>
    internal sealed class MergeChannelsExecutor
        : IChannelCollectionBlockExecutor
    {
        public string BlockType => "MergeChannels";

        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            _ = block;
            _ = projectManager;

            // At least two channels are needed, so a merge with a single channel is rejected.
            if (!context.HasChannels ||
                context.Channels.Count < 2)
            {
                throw new ApplicationException(
                    "Для объединения необходимо " +
                    "минимум два канала.");
            }

            // The current image is needed because it is the size and type reference for every
            // channel.
            if (!context.HasImage)
            {
                throw new ApplicationException(
                    "Текущая картинка должна быть " +
                    "одноканальной.");
            }

            Mat[] channels =
                context.Channels.ToArray();

            foreach (Mat channel in channels)
            {
                if (channel.Empty() ||
                    channel.Channels() != 1)
                {
                    throw new ApplicationException(
                        "Каждый элемент коллекции " +
                        "должен быть одноканальным.");
                }

                // Each channel must match the current image in rows, columns and full type, which
                // includes the channel count.
                if (channel.Rows != context.Image.Rows ||
                    channel.Cols != context.Image.Cols ||
                    channel.Type() != context.Image.Type())
                {
                    throw new ApplicationException(
                        "Размер и тип каналов должны " +
                        "совпадать.");
                }
            }

            var merged = new Mat();

            Cv2.Merge(channels, merged);

            // ReplaceImage disposes the previous current image. The channel collection is left
            // unchanged.
            context.ReplaceImage(merged);
        }
    }
}
