/*
 * Applies OpenCV's pyramid mean-shift filtering to a block's input image, flattening regions of
 * similar colour. Execute reads the same five parameters the properties class edits and checks
 * only their signs. It then converts the input to three channels with PrepareInput and writes the
 * filtered image into a new Mat returned to the caller. The prepared copy is disposed on exit, and
 * the caller's input is never disposed here.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PyrMeanShiftFilteringExecutor : IImageBlockExecutor
    {
        public string BlockType => "PyrMeanShiftFiltering";

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
            {
                throw new ArgumentException(
                    "В блок PyrMeanShiftFiltering передано пустое изображение.",
                    nameof(input));
            }

            var spatialRadius = projectManager.GetBlockParameter<double>(
                block.Id,
                "SpatialRadius",
                10);

            var colorRadius = projectManager.GetBlockParameter<double>(
                block.Id,
                "ColorRadius",
                20);

            var maxLevel = projectManager.GetBlockParameter<int>(
                block.Id,
                "MaxLevel",
                1);

            var maxIterations = projectManager.GetBlockParameter<int>(
                block.Id,
                "MaxIterations",
                5);

            var epsilon = projectManager.GetBlockParameter<double>(
                block.Id,
                "Epsilon",
                1);

            // Only lower bounds are enforced here: radii and iterations must be positive, the
            // level count and epsilon non-negative. The upper limits live in the properties class.
            ValidateParameters(
                spatialRadius,
                colorRadius,
                maxLevel,
                maxIterations,
                epsilon);

            // PrepareInput always returns a new Mat, so disposing it here never touches the
            // caller's input.
            using var preparedInput = PrepareInput(input);

            var result = new Mat();

            try
            {
                // OpenCV requires 8-bit three-channel input for this call; PrepareInput fixes only
                // the channel count.
                Cv2.PyrMeanShiftFiltering(
                    preparedInput,
                    result,
                    sp: spatialRadius,
                    sr: colorRadius,
                    maxLevel: maxLevel,
                    termcrit: new TermCriteria(
                        CriteriaTypes.Count | CriteriaTypes.Eps,
                        maxIterations,
                        epsilon));

                if (result.Empty())
                {
                    throw new InvalidOperationException(
                        "PyrMeanShiftFiltering вернул пустое изображение.");
                }

                return result;
            }
            catch
            {
                // The output is freed only on failure; on success ownership passes to the caller.
                result.Dispose();

                throw;
            }
        }

        /// <summary>
        /// Three-channel input is cloned, one channel is expanded to grey BGR, and four channels
        /// lose alpha. Any other count, such as two, throws after freeing the unused result.
        /// </summary>
        private static Mat PrepareInput(Mat input)
        {
            if (input.Channels() == 3)
                return input.Clone();

            var result = new Mat();

            if (input.Channels() == 1)
            {
                Cv2.CvtColor(input, result, ColorConversionCodes.GRAY2BGR);
            }
            else if (input.Channels() == 4)
            {
                Cv2.CvtColor(input, result, ColorConversionCodes.BGRA2BGR);
            }
            else
            {
                result.Dispose();

                throw new NotSupportedException(
                    $"Изображение с количеством каналов {input.Channels()} не поддерживается.");
            }

            return result;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException naming the first failing parameter, checking them in
        /// declaration order.
        /// </summary>
        private static void ValidateParameters(
            double spatialRadius,
            double colorRadius,
            int maxLevel,
            int maxIterations,
            double epsilon)
        {
            if (spatialRadius <= 0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(spatialRadius));
            }

            if (colorRadius <= 0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(colorRadius));
            }

            if (maxLevel < 0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(maxLevel));
            }

            if (maxIterations <= 0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(maxIterations));
            }

            if (epsilon < 0)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(epsilon));
            }
        }
    }
}
