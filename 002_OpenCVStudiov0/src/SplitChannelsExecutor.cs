/*
 * Replaces the pipeline context's channel collection with the planes of the current image, after
 * checking that an image is present and has exactly three channels. Cv2.Split creates new Mats;
 * once ReplaceChannels returns, the context holds them. They are disposed here if a step inside
 * the try throws.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Исполнитель блока Split.
    ///
    /// Разделяет текущее изображение на отдельные каналы
    /// и создаёт ChannelCollection.
    /// </summary>
    internal sealed class SplitChannelsExecutor :
        IChannelCollectionBlockExecutor
    {
        public string BlockType => "SplitChannels";

        /// <summary>
        /// Выполняет cv2.split.
        /// </summary>
        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(
                context);

            ArgumentNullException.ThrowIfNull(
                block);

            ArgumentNullException.ThrowIfNull(
                projectManager);

            if (!context.HasImage)
            {
                throw new InvalidOperationException(
                    "Блок «" +
                    block.Name +
                    "» не получил изображение.");
            }

            Mat source = context.Image;

            // Exactly three channels are accepted: gray and four-channel BGRA images both throw,
            // and the message reports the count received.
            if (source.Channels() != 3)
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» принимает только цветное BGR изображение." +
                    $"\n\nПолучено каналов: {source.Channels()}.");
            }

            Mat[] channels = Cv2.Split(source);

            try
            {
                context.ReplaceChannels(
                    channels);

                context.ResultText =
                    "Изображение разделено на цветовые каналы.";
            }
            catch
            {
                foreach (Mat channel in channels)
                {
                    channel.Dispose();
                }

                throw;
            }
        }
    }
}
