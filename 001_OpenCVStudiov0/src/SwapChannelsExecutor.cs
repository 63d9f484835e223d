using OpenCvSharp;

namespace OpenCVStudio_v0
{
    internal sealed partial class SwapChannelsExecutor
        : IChannelCollectionBlockExecutor
    {
        /// <summary>
        /// Splits both images, swaps the flagged channels up to the smallest of the three counts,
        /// and merges each back into its own matrix.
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
                // Guards against index overrun when the two images or the control row differ in
                // size.
                var count = Math.Min(
                    Math.Min(
                        firstChannels.Length,
                        secondChannels.Length),
                    swapControl.Cols);

                for (var channelIndex = 0;
                     channelIndex < count;
                     channelIndex++)
                {
                    if (swapControl.At<byte>(0, channelIndex) == 0)
                        continue;

                    (firstChannels[channelIndex],
                        secondChannels[channelIndex]) =
                        (secondChannels[channelIndex],
                            firstChannels[channelIndex]);
                }

                // Merging writes into first and second, overwriting their earlier contents.
                Cv2.Merge(
                    firstChannels,
                    first);

                Cv2.Merge(
                    secondChannels,
                    second);
            }
            finally
            {
                // Every split channel is released after the merge, swapped or not.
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
