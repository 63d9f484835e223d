using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Reorders the channels of a three-channel image. For example, indices 2, 1, 0 swap the first
    /// and last channel.
    /// </summary>
    public sealed class MixChannelsExecutor : IImageBlockExecutor
    {
        public string BlockType => "MixChannels";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            int channel0 = projectManager.GetBlockParameter(block.Id, "Channel0", 0);
            int channel1 = projectManager.GetBlockParameter(block.Id, "Channel1", 1);
            int channel2 = projectManager.GetBlockParameter(block.Id, "Channel2", 2);

            // The empty and channel-count checks run before the output is allocated.
            if (input.Empty())
            {
                throw new ApplicationException("Входное изображение отсутствует.");
            }

            if (input.Channels() != 3)
            {
                throw new ApplicationException("MixChannelsBlock требует трёхканальное изображение.");
            }

            // The output is allocated with the input's type, because MixChannels writes into an
            // existing Mat.
            Mat result = new Mat(
                input.Rows,
                input.Cols,
                input.Type());

            int[] indices =
            {
                channel0,
                channel1,
                channel2
            };

            // The pairs are listed as (source, destination). An index outside 0..2 is passed to
            // OpenCV without being checked.
            Cv2.MixChannels(
                new[] { input },
                new[] { result },
                new[]
                {
                    indices[0], 0,
                    indices[1], 1,
                    indices[2], 2
                });

            return result;
        }
    }
}
