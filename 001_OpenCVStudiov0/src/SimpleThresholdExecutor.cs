/*
 * Applies a fixed-level threshold to the pipeline image after reducing it to one channel. Execute
 * reads the threshold type, level and maximum from the block's text parameters and rejects levels
 * or maxima outside 0 to 255. It converts multi-channel input to gray and passes the
 * single-channel image to Cv2.Threshold, so the result always has one channel.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class SimpleThresholdExecutor : IImageBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.SimpleThreshold.Type;

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            if (input.Empty())
                throw new ArgumentException(
                    "Входное изображение пустое.");

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            var thresholdType = GetEnumParameter(
                block,
                nameof(SimpleThresholdBlockProperties.ThresholdType),
                SimpleThresholdType.Binary);

            var thresholdValue = GetDoubleParameter(
                block,
                nameof(SimpleThresholdBlockProperties.ThresholdValue),
                128.0);

            var maxValue = GetDoubleParameter(
                block,
                nameof(SimpleThresholdBlockProperties.MaxValue),
                255.0);

            // Range checks apply to parsed values; malformed text already became 128 or 255, so
            // only well-formed numbers outside 0 to 255 throw.
            if (thresholdValue < 0.0 ||
                thresholdValue > 255.0)
            {
                throw new InvalidOperationException(
                    "Порог должен быть в диапазоне от 0 до 255.");
            }

            if (maxValue < 0.0 ||
                maxValue > 255.0)
            {
                throw new InvalidOperationException(
                    "Максимальное значение должно быть " +
                    "в диапазоне от 0 до 255.");
            }

            // Declared outside the branch so the using disposes it on every path, even when
            // single-channel input leaves it unused.
            using var gray = new Mat();
            Mat processingInput;

            // Single-channel input is thresholded without a copy; Threshold writes to its own Mat,
            // so the input is not changed.
            if (input.Channels() == 1)
            {
                processingInput = input;
            }
            else
            {
                Cv2.CvtColor(
                    input,
                    gray,
                    ColorConversionCodes.BGRA2GRAY);

                processingInput = gray;
            }

            using var thresholded = new Mat();

            // For OpenCV's binary type, pixels strictly above the threshold become maxValue and
            // the rest 0: at 128 and 255, a pixel of 129 becomes 255 and one of 128 becomes 0.
            Cv2.Threshold(
                processingInput,
                thresholded,
                thresholdValue,
                maxValue,
                thresholdType.ToOpenCvThresholdType());

            if (thresholded.Empty())
                throw new InvalidOperationException(
                    "SimpleThreshold вернул пустое изображение.");

            return thresholded.Clone();
        }

        /// <summary>
        /// Float style with the invariant culture; text such as "127,5" returns the default.
        /// </summary>
        private static double GetDoubleParameter(
            ProjectBlock block,
            string parameterName,
            double defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            if (!double.TryParse(
                    parameter.Value,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out var result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Case-sensitive enum names; anything else returns the default.
        /// </summary>
        private static TEnum GetEnumParameter<TEnum>(
            ProjectBlock block,
            string parameterName,
            TEnum defaultValue)
            where TEnum : struct, Enum
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            return Enum.TryParse<TEnum>(
                parameter.Value,
                ignoreCase: false,
                out var result)
                ? result
                : defaultValue;
        }
    }
}
