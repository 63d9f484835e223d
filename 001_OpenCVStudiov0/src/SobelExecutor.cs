/*
 * Computes Sobel derivatives of the pipeline image along X, Y or both. Execute validates the
 * kernel size, reads the other settings with defaults and picks an output depth. It prepares a
 * source per axis with PreprocessImage and calls Cv2.Sobel with xorder and yorder set for that
 * axis. A single axis returns the signed derivative as computed; Both turns the two gradients into
 * 8-bit magnitudes and averages them. Intermediate gradients are released in the finally block on
 * every path, and each returned Mat is a clone the caller owns.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class SobelExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.Sobel.Type;

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            if (input.Empty())
                throw new ArgumentException("Входное изображение пустое.");

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            // Direction decides which of the two derivative blocks run and how the result is
            // returned.
            var direction = GetEnumParameter(
                block,
                nameof(SobelBlockProperties.Direction),
                SobelDirection.X);

            // Malformed text falls back to 3, but a parsed size outside the set below throws
            // rather than being corrected.
            var kernelSize = GetIntParameter(
                block,
                nameof(SobelBlockProperties.KernelSize),
                3);

            // Even sizes and larger odd ones such as 9 are rejected before any Mat is allocated.
            if (kernelSize != 1 &&
                kernelSize != 3 &&
                kernelSize != 5 &&
                kernelSize != 7)
            {
                throw new InvalidOperationException(
                    "Размер ядра Собеля должен быть равен 1, 3, 5 или 7.");
            }

            var scale = GetDoubleParameter(
                block,
                nameof(SobelBlockProperties.Scale),
                1.0);

            var delta = GetDoubleParameter(
                block,
                nameof(SobelBlockProperties.Delta),
                0.0);

            var convertToGray = GetBoolParameter(
                block,
                nameof(SobelBlockProperties.ConvertToGray),
                true);

            var borderMode = GetEnumParameter(
                block,
                nameof(SobelBlockProperties.BorderMode),
                RotateBorderMode.Replicate);

            // Border handling is mapped once and shared by both axes.
            var borderType =
                OpenCvExpressionHelper.ToBorderType(borderMode);

            MatType resultDepth;

            // Для исходного одноканального изображения,
            // работающего с высокой точностью,
            // результат должен сохранить глубину входного изображения.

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
                // Everything else, 8-bit and multi-channel input included, is differentiated into
                // CV_16S so negative slopes survive instead of clipping at 0.
                resultDepth = MatType.CV_16S;
            }

            // Allocated only for the axes requested and released in the finally block, whichever
            // exist when Execute exits.
            Mat gradientX = null;
            Mat gradientY = null;

            try
            {
                // Each axis converts or copies the input on its own, so Both prepares the source
                // twice.
                if (direction == SobelDirection.X ||
                    direction == SobelDirection.Both)
                {
                    using var sourceX = new Mat();
                    gradientX = new Mat();

                    PreprocessImage(
                        input,
                        sourceX,
                        convertToGray);

                    // xorder 1 and yorder 0 differentiate along x, so vertical edges respond;
                    // ksize 1 uses a 3x1 kernel without smoothing.
                    Cv2.Sobel(
                        sourceX,
                        gradientX,
                        resultDepth,
                        xorder: 1,
                        yorder: 0,
                        ksize: kernelSize,
                        scale: scale,
                        delta: delta,
                        borderType: borderType);

                    // Checked per axis so the message names the failing direction.
                    if (gradientX.Empty())
                        throw new InvalidOperationException(
                            "Sobel вернул пустой результат по оси X.");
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

                    // xorder 0 and yorder 1 differentiate along y, so horizontal edges respond.
                    Cv2.Sobel(
                        sourceY,
                        gradientY,
                        resultDepth,
                        xorder: 0,
                        yorder: 1,
                        ksize: kernelSize,
                        scale: scale,
                        delta: delta,
                        borderType: borderType);

                    if (gradientY.Empty())
                        throw new InvalidOperationException(
                            "Sobel вернул пустой результат по оси Y.");
                }

                // X alone returns the signed derivative at resultDepth, not a displayable 8-bit
                // image; the clone outlives the finally disposal.
                if (direction == SobelDirection.X)
                    return gradientX!.Clone();

                if (direction == SobelDirection.Y)
                    return gradientY!.Clone();

                using Mat absoluteX = gradientX!.Abs();
                using Mat absoluteY = gradientY!.Abs();
                // Abs then ConvertTo CV_8U gives saturated magnitudes: a gradient of -400 becomes
                // 400 and then 255, and one of -90 becomes 90.
                using var magnitudeX = new Mat();
                using var magnitudeY = new Mat();
                using var gray = new Mat();

                absoluteX.ConvertTo(magnitudeX, MatType.CV_8U);
                absoluteY.ConvertTo(magnitudeY, MatType.CV_8U);

                // The two magnitudes are averaged with equal weights, so 200 and 100 give 150.
                Cv2.AddWeighted(
                    magnitudeX,
                    0.5,
                    magnitudeY,
                    0.5,
                    0,
                    gray);

                if (gray.Empty())
                    throw new InvalidOperationException(
                        "Не удалось объединить результаты Собеля.");

                // Colour input converted to gray gets a 4-channel gray result; one-channel input, or
                // colour input kept unconverted, keeps its channels.
                if (input.Channels() == 1 || !convertToGray)
                {
                    return gray.Clone();
                }

                using (var result = new Mat())
                {
                    Cv2.CvtColor(
                        gray,
                        result,
                        ColorConversionCodes.GRAY2BGRA);

                    if (result.Empty())
                        throw new InvalidOperationException(
                            "Не удалось подготовить результат Собеля.");

                    return result.Clone();
                }
            }
            finally
            {
                // Runs after every return or throw; returned Mats are clones, so disposing the
                // gradients does not affect them.
                gradientX?.Dispose();
                gradientY?.Dispose();
            }
        }

        /// <summary>
        /// Copies the input unless conversion is on and the input has several channels, in which
        /// case BGRA2GRAY writes one gray channel. Either way output is a Mat that Execute owns.
        /// </summary>
        private static void PreprocessImage(
            Mat input,
            Mat output,
            bool convertToGray)
        {
            if (!convertToGray ||
                input.Channels() == 1)
            {
                input.CopyTo(output);
                return;
            }

            Cv2.CvtColor(
                input,
                output,
                ColorConversionCodes.BGRA2GRAY);
        }

        /// <summary>
        /// True or False in any letter case parse; other text, including 1 or 0, returns the
        /// default.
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
        /// Integer style with invariant culture: "5" parses, while "5.0" or an out-of-range number
        /// returns the default.
        /// </summary>
        private static int GetIntParameter(
            ProjectBlock block,
            string parameterName,
            int defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            if (!int.TryParse(
                    parameter.Value,
                    System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out var result))
            {
                return defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Float style with invariant culture: "0.5" parses, "0,5" returns the default.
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
        /// Member names must match case exactly; anything else returns the default.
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
