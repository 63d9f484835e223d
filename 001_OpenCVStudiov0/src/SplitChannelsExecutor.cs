/*
 * Replaces the pipeline's primary image with a collection holding one single-channel image per
 * channel. After validating the current image, Execute either clones a single-channel image as the
 * only element or rebuilds the image with MergeChannelsIfRequired, splits it with Cv2.Split,
 * checks the channels and verifies each before cloning it into the collection. Temporary channel
 * Mats are disposed in finally blocks, and any failure disposes the clones gathered so far before
 * rethrowing.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    internal sealed class SplitChannelsExecutor
        : IChannelCollectionBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.SplitChannels.Type;

        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            if (projectManager == null)
                throw new ArgumentNullException(nameof(projectManager));

            // Derived from the current format before validation; the single-channel branch
            // replaces it with an explicit one-channel version.
            var splitOutputSpecification =
                ImageFormatSpecification.ForSplitOutput(
                    context.CurrentFormat);

            ValidateInputFormat(context);

            // Holds the clones until ReplaceCollection receives them; the outer catch disposes
            // them if any step fails.
            var channelImages = new List<Mat>();

            try
            {
                if (context.CurrentFormat.ChannelCount == 1)
                {
                    // Одноканальное изображение остаётся
                    // без изменений. В конвейере сохраняется копия.

                    channelImages.Add(
                        context.FirstImage.Clone());

                    // Rebuilt with channelCount 1 from the current element kind and layout, then
                    // stored with the image size as the context's current specification.
                    splitOutputSpecification =
                        ImageFormatSpecification.ForSplitOutput(
                            ImageValueFormat.Create(
                                context.CurrentFormat.ElementKind,
                                channelCount: 1,
                                context.CurrentFormat.ChannelLayout));

                    context.CurrentSpecification =
                        ImageSpecification.Create(
                            context.FirstImage.Size(),
                            splitOutputSpecification);

                    context.ReplaceCollection(channelImages);
                    return;
                }

                // Always a new Mat, either a clone for one channel or a merge of the split
                // channels, and disposed when this scope ends.
                using var mergedInput =
                    MergeChannelsIfRequired(
                        context.FirstImage);

                Mat[] splitChannels;

                try
                {
                    // Cv2.Split creates one Mat per channel; an OpenCV failure is rethrown with
                    // the Split Channels message and the original as inner exception.
                    splitChannels = Cv2.Split(
                        mergedInput);
                }
                catch (Exception exception)
                {
                    throw new InvalidOperationException(
                        "Не удалось выполнить Split Channels " +
                        "для входного изображения.",
                        exception);
                }

                try
                {
                    // The expected count comes from the split-output specification, so a
                    // three-channel image must yield exactly three Mats.
                    ValidateOutputChannels(
                        splitChannels,
                        splitOutputSpecification.ChannelCount);

                    foreach (var channel in splitChannels)
                    {
                        var verifiedChannel = ImageFormatSpecification
                            .VerifyMatConformance(
                                channel,
                                ImageRole.SplitOutput);

                        // Each verified channel is cloned, so the collection does not share a Mat
                        // with splitChannels, which the finally disposes.
                        channelImages.Add(
                            verifiedChannel.Clone());
                    }

                    context.ReplaceCollection(channelImages);
                }
                finally
                {
                    DisposeMats(splitChannels);
                }
            }
            catch
            {
                // Disposes only the clones gathered so far and rethrows the original exception
                // unchanged.
                DisposeMats(channelImages);
                throw;
            }
        }

        /// <summary>
        /// Builds a specification from the Mat's actual format and size and checks it against the
        /// split-input specification for the pipeline's declared format.
        /// </summary>
        private static void ValidateInputFormat(
            PipelineContext context)
        {
            var inputSpecification =
                ImageFormatSpecification.ForSplitInput(
                    context.CurrentFormat);

            var actualFormat =
                ImageValueFormat.FromMat(
                    context.FirstImage);

            var actualSpecification =
                ImageSpecification.Create(
                    context.FirstImage.Size(),
                    actualFormat);

            inputSpecification.ValidateMatchingFormat(
                actualSpecification,
                "Входное изображение Split Channels");
        }

        /// <summary>
        /// Splits the image and merges the channels back into a new Mat; a single-channel image is
        /// cloned instead. The source channels are disposed in the finally block whether Merge
        /// succeeds or throws, and the caller owns the returned Mat.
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

                // An empty merge result is disposed before throwing so it is not leaked.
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
        /// Requires exactly the expected number of channels and rejects any null or empty one.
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
        /// Tolerates a null collection and null entries, so partly filled arrays and lists can be
        /// passed.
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
