using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Fills the pipeline's channel collection with one-channel images, one per input channel.
    /// </summary>
    internal sealed partial class SplitChannelsExecutor
        : IChannelCollectionBlockExecutor
    {
        /// <summary>
        /// For multi-channel input, returns a new matrix rebuilt from its channels; for one
        /// channel, returns a clone. The caller owns the result.
        /// </summary>
        private static Mat MergeChannelsIfRequired(
            Mat image)
        {
            if (image == null)
                throw new ArgumentNullException(nameof(image));

            var sourceChannels = image.Split();

            try
            {
                if (sourceChannels.Length == 1)
                    return image.Clone();

                var mergedImage = new Mat();

                Cv2.Merge(
                    sourceChannels,
                    mergedImage);

                if (mergedImage.Empty())
                {
                    mergedImage.Dispose();

                    throw new InvalidOperationException(
                        "Merge вернул пустое изображение.");
                }

                return mergedImage;
            }
            finally
            {
                DisposeMats(sourceChannels);
            }
        }

        /// <summary>
        /// The count must match the specification exactly; null or empty channels are rejected.
        /// </summary>
        private static void ValidateOutputChannels(
            Mat[] splitChannels,
            int expectedChannelCount)
        {
            if (splitChannels.Length !=
                expectedChannelCount)
            {
                throw new InvalidOperationException(
                    $"Split вернул неожиданное количество каналов. " +
                    $"Ожидалось: {expectedChannelCount}. " +
                    $"Получено: {splitChannels.Length}.");
            }

            foreach (var channel in splitChannels)
            {
                if (channel == null)
                    throw new InvalidOperationException(
                        "Split вернул отсутствующий канал.");

                if (channel.Empty())
                    throw new InvalidOperationException(
                        "Split вернул пустой канал.");
            }
        }

        /// <summary>
        /// Null-tolerant for both the sequence and its items.
        /// </summary>
        private static void DisposeMats(
            IEnumerable<Mat> matrices)
        {
            if (matrices == null)
                return;

            foreach (var matrix in matrices)
            {
                matrix?.Dispose();
            }
        }
    }
}
