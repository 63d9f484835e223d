/*
 * Computes first-order Scharr derivatives of the pipeline image along X, Y or both. Execute reads
 * the settings, picks an output depth, prepares a source per axis with PreprocessImage (optionally
 * reducing colour to gray) and runs Cv2.Scharr with dx and dy set for that axis. One axis returns
 * the signed derivative; Both takes absolute values, saturates each to 8 bits and averages them.
 * The gradients are owned by Execute and released in its finally block, and every returned Mat is
 * a clone.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class ScharrExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.Scharr.Type;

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

            var direction = GetEnumParameter(
                block,
                nameof(ScharrBlockProperties.Direction),
                SobelDirection.X);

            var scale = GetDoubleParameter(
                block,
                nameof(ScharrBlockProperties.Scale),
                1.0);

            var delta = GetDoubleParameter(
                block,
                nameof(ScharrBlockProperties.Delta),
                0.0);

            var convertToGray = GetBoolParameter(
                block,
                nameof(ScharrBlockProperties.ConvertToGray),
                true);

            var borderMode = GetEnumParameter(
                block,
                nameof(ScharrBlockProperties.BorderMode),
                RotateBorderMode.Replicate);

            // Single-channel input that is already 16-bit or floating point keeps its type.
            // Everything else, including 8-bit and any multi-channel input, is differentiated into
            // CV_16S so negative derivatives are not clipped at zero.
            MatType resultDepth;

            if (input.Channels() == 1 &&
                (input.Depth() == MatType.CV_16S ||
                 input.Depth() == MatType.CV_16U ||
                 input.Depth() == MatType.CV_32F ||
                 input.Depth() == MatType.CV_64F))
            {
                resultDepth = input.Type();
            }
            else
            {
                resultDepth = MatType.CV_16S;
            }

            var borderType =
                OpenCvExpressionHelper.ToBorderType(borderMode);

            // Created per requested axis and released in the finally block, whichever of them
            // exist when Execute leaves.
            Mat gradientX = null;
            Mat gradientY = null;

            try
            {
                // Each axis prepares its own source copy, so Both runs the gray conversion twice.
                if (direction == SobelDirection.X ||
                    direction == SobelDirection.Both)
                {
                    using var sourceX = new Mat();
                    gradientX = new Mat();

                    PreprocessImage(
                        input,
                        sourceX,
                        convertToGray);

                    // dx = 1, dy = 0 differentiates along x, which responds to vertical edges.
                    Cv2.Scharr(
                        sourceX,
                        gradientX,
                        resultDepth,
                        1,
                        0,
                        scale,
                        delta,
                        borderType);

                    // Checked per axis so the error names the axis that failed.
                    if (gradientX.Empty())
                        throw new InvalidOperationException(
                            "Scharr вернул пустой результат по оси X.");
                }

                if (direction == SobelDirection.Y ||
                    direction == SobelDirection.Both)
                {
                    using var sourceY = new Mat();
                    gradientY = new Mat();

                    PreprocessImage(
                        input,
                        sourceY,
                        convertToGray);

                    // dx = 0, dy = 1 differentiates along y, responding to horizontal edges.
                    Cv2.Scharr(
                        sourceY,
                        gradientY,
                        resultDepth,
                        0,
                        1,
                        scale,
                        delta,
                        borderType);

                    if (gradientY.Empty())
                        throw new InvalidOperationException(
                            "Scharr вернул пустой результат по оси Y.");
                }

                // A single-axis result is returned at resultDepth, signed when that is CV_16S, and
                // is cloned because the finally block disposes gradientX.
                if (direction == SobelDirection.X)
                    return gradientX!.Clone();

                if (direction == SobelDirection.Y)
                    return gradientY!.Clone();

                using Mat absoluteX = gradientX!.Abs();
                using Mat absoluteY = gradientY!.Abs();
                // Abs then ConvertTo CV_8U turns each gradient into a saturated magnitude: -300
                // becomes 300 and then 255, while -40 becomes 40.
                using var magnitudeX = new Mat();
                using var magnitudeY = new Mat();
                using var gray = new Mat();

                absoluteX.ConvertTo(
                    magnitudeX,
                    MatType.CV_8U);

                absoluteY.ConvertTo(
                    magnitudeY,
                    MatType.CV_8U);

                // Equal weights average the two magnitudes, so 200 on x and 100 on y give 150.
                Cv2.AddWeighted(
                    magnitudeX,
                    0.5,
                    magnitudeY,
                    0.5,
                    0,
                    gray);

                if (gray.Empty())
                    throw new InvalidOperationException(
                        "Не удалось объединить результаты Scharr.");

                if (input.Channels() == 1 || !convertToGray)
                {
                    return gray.Clone();
                }

                // The gray blend of a converted colour input is turned into 4 channels, whatever
                // the source channel count was; without conversion the blend keeps the channels.
                using (var result = new Mat())
                {
                    Cv2.CvtColor(
                        gray,
                        result,
                        ColorConversionCodes.GRAY2BGRA);

                    if (result.Empty())
                        throw new InvalidOperationException(
                            "Не удалось подготовить результат Scharr.");

                    return result.Clone();
                }
            }
            finally
            {
                // Runs on every return and throw; the returned Mats are clones, so disposing the
                // gradients here leaves them intact.
                gradientX?.Dispose();
                gradientY?.Dispose();
            }
        }

        /// <summary>
        /// Multi-channel input is reduced to one gray channel with BGRA2GRAY when conversion is on;
        /// otherwise the input is copied. Either way output is a separate Mat that Execute owns.
        /// </summary>
        private static void PreprocessImage(
            Mat input,
            Mat output,
            bool convertToGray)
        {
            if (convertToGray &&
                input.Channels() != 1)
            {
                Cv2.CvtColor(
                    input,
                    output,
                    ColorConversionCodes.BGRA2GRAY);

                return;
            }

            input.CopyTo(output);
        }

        /// <summary>
        /// Accepts True or False in any case; other text gives the default.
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

        /// <summary>
        /// Same result as the other double readers, written as one conditional: an invariant Float
        /// parse or the default.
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

            return double.TryParse(
                parameter.Value,
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out var result)
                ? result
                : defaultValue;
        }

        /// <summary>
        /// Case-sensitive member names; unknown text gives the default.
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
