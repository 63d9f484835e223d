/*
 * Exchanges selected channels between each image in the pipeline's channel collection and a shared
 * second image, keeping the first side of each exchange. Execute validates the collection, loads
 * the second image and reads three swap flags into a one-row byte mask. ApplyToEachImage then runs
 * a lambda that verifies each image and the second image, swaps channels on working copies through
 * SwapSelectedChannels and finalizes the first copy. Afterwards the second image is disposed and
 * cleared, a new second-source requirement is recorded and the current specification becomes the
 * result specification.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    internal sealed partial class SwapChannelsExecutor
        : IChannelCollectionBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.SwapChannels.Type;

        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            // The collection is validated first, so a bad pipeline state fails before the second
            // image is loaded.
            ValidatePipelineChannelCollection(context);

            // Captured before processing. It is set as the current specification for the per-image
            // pass and replaced by resultSpecification only after every image succeeds.
            var specification =
                context.GetSourceSpecificationOrThrow();

            var firstSpecification =
                ImageFormatSpecification.ForSwapChannelsFirstInput(
                    context.CurrentFormat);

            var secondSpecification =
                ImageFormatSpecification
                    .ForSwapChannelsSecondInput(
                        context.CurrentFormat);

            var resultSpecification =
                ImageFormatSpecification
                    .ForSwapChannelsResult(
                        context.CurrentFormat);

            // Fills SecondImage, which the lambda below dereferences with the null-forgiving
            // operator.
            context.PopulateSecondImageFromConvention();

            ValidatePipelineSecondImagePair(context);

            // Missing or unparsable flags read as false, so a block without settings swaps
            // nothing.
            var swapChannel0 = GetBoolParameter(
                block,
                nameof(
                    SwapChannelsBlockProperties.SwapChannel0),
                defaultValue: false);

            var swapChannel1 = GetBoolParameter(
                block,
                nameof(
                    SwapChannelsBlockProperties.SwapChannel1),
                defaultValue: false);

            var swapChannel2 = GetBoolParameter(
                block,
                nameof(
                    SwapChannelsBlockProperties.SwapChannel2),
                defaultValue: false);

            var channelCount =
                context.CurrentFormat.ChannelCount;

            // Selecting a channel the image lacks throws instead of being skipped: on a
            // two-channel image SwapChannel2 fails while channels 0 and 1 are allowed. This also
            // keeps the Set calls below inside the mask.
            if ((swapChannel0 && channelCount <= 0) ||
                (swapChannel1 && channelCount <= 1) ||
                (swapChannel2 && channelCount <= 2))
            {
                throw new InvalidOperationException(
                    "Выбранная операция обмена использует " +
                    "индекс канала, отсутствующий в изображении.");
            }

            // One byte per channel, 255 to swap and 0 to keep: a three-channel image with only
            // SwapChannel1 gives [0, 255, 0].
            using var swapControl = new Mat(
                1,
                channelCount,
                MatType.CV_8UC1,
                Scalar.All(0));

            if (swapChannel0)
                swapControl.Set(0, 0, (byte)255);

            if (swapChannel1)
                swapControl.Set(0, 1, (byte)255);

            if (swapChannel2)
                swapControl.Set(0, 2, (byte)255);

            context.CurrentSpecification =
                specification;

            // The lambda receives each collection image with its index and returns the finalized
            // Mat for it.
            context.ApplyToEachImage(
                "Swap Channels",
                (image, index) =>
                {
                    ValidateChannelCollectionImage(
                        image,
                        index,
                        specification,
                        "Входное изображение Swap Channels");

                    // Checks the image's real format and size against the first-input
                    // specification, after the collection-level check above.
                    var sourceFormat =
                        ImageValueFormat.FromMat(image);

                    var sourceSpecification =
                        ImageSpecification.Create(
                            image.Size(),
                            sourceFormat);

                    firstSpecification
                        .ValidateMatchingFormat(
                            sourceSpecification,
                            "Первое входное изображение " +
                            "Swap Channels");

                    using var verifiedFirstImage =
                        ImageFormatSpecification
                            .VerifyMatConformance(
                                image,
                                ImageRole
                                    .ChannelCollectionImage);

                    // The same SecondImage is verified again for each collection image, so every
                    // image swaps against the same second input.
                    using var verifiedSecondImage =
                        ImageFormatSpecification
                            .VerifyMatConformance(
                                context.SecondImage!,
                                ImageRole
                                    .SwapChannelsSecondInput);

                    var verifiedSecondFormat =
                        ImageValueFormat.FromMat(
                            verifiedSecondImage);

                    var verifiedSecondSpecification =
                        ImageSpecification.Create(
                            verifiedSecondImage.Size(),
                            verifiedSecondFormat);

                    secondSpecification
                        .ValidateMatchingFormat(
                            verifiedSecondSpecification,
                            "Второе входное изображение " +
                            "Swap Channels");

                    // Working copies are needed because SwapSelectedChannels merges back into both
                    // Mats in place; the verified images stay unchanged.
                    using (var firstWorking =
                               new Mat())
                    using (var secondWorking =
                               new Mat())
                    {
                        verifiedFirstImage.CopyTo(
                            firstWorking);

                        verifiedSecondImage.CopyTo(
                            secondWorking);

                        SwapSelectedChannels(
                            firstWorking,
                            secondWorking,
                            swapControl);

                        var actualResultFormat =
                            ImageValueFormat.FromMat(
                                firstWorking);

                        var actualResultSpecification =
                            ImageSpecification.Create(
                                firstWorking.Size(),
                                actualResultFormat);

                        resultSpecification
                            .ValidateMatchingFormat(
                                actualResultSpecification,
                                "Первое результирующее " +
                                "изображение Swap Channels");

                        // Only firstWorking becomes the result; the swapped secondWorking is
                        // disposed with its using block.
                        return ImageFormatSpecification
                            .FinalizeImageMat(
                                firstWorking,
                                resultSpecification);
                    }
                });

            // After all images are processed, the second image is released and cleared, and a
            // second-source requirement built from the current format is stored in its place.
            context.SecondImage?
                .Dispose();

            context.SecondImage =
                null;

            context.SecondSourceRequirement =
                ImageSourceRequirement.Create(
                    ImageFormatSpecification
                        .ForSwapChannelsSecondInput(
                            context.CurrentFormat),
                    "Второе входное изображение Swap Channels");

            context.CurrentSpecification =
                resultSpecification;
        }

        /// <summary>
        /// Splits both Mats, exchanges channel Mat references between the two arrays for each
        /// marked index, then merges each array back into its own Mat. count is the smallest of
        /// both channel counts and the mask width, so only shared channels can swap. With two BGR
        /// images and mask [255, 0, 0], first receives second's blue channel and second receives
        /// first's.
        /// </summary>
        private static void SwapSelectedChannels(
            Mat first,
            Mat second,
            Mat swapControl)
        {
            var firstChannels = Cv2.Split(first);
            var secondChannels = Cv2.Split(second);

            try
            {
                var count = Math.Min(
                    Math.Min(
                        firstChannels.Length,
                        secondChannels.Length),
                    swapControl.Cols);

                for (var channelIndex = 0;
                     channelIndex < count;
                     channelIndex++)
                {
                    // A zero byte leaves that channel in place.
                    if (swapControl.At<byte>(0, channelIndex) == 0)
                        continue;

                    (firstChannels[channelIndex],
                        secondChannels[channelIndex]) =
                        (secondChannels[channelIndex],
                            firstChannels[channelIndex]);
                }

                // Merge overwrites first and second with the rearranged channels.
                Cv2.Merge(
                    firstChannels,
                    first);

                Cv2.Merge(
                    secondChannels,
                    second);
            }
            finally
            {
                // After the swaps each channel Mat sits in exactly one array, so disposing both
                // arrays frees every split Mat once.
                foreach (var channel in firstChannels)
                {
                    channel.Dispose();
                }

                foreach (var channel in secondChannels)
                {
                    channel.Dispose();
                }
            }
        }

        /// <summary>
        /// True or False in any letter case parse; other text returns the default.
        /// </summary>
        private static bool GetBoolParameter(
            ProjectBlock block,
            string parameterName,
            bool defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            return bool.TryParse(
                parameter.Value,
                out var result)
                ? result
                : defaultValue;
        }
    }
}
