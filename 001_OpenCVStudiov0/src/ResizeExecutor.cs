/*
 * Resizes the pipeline image for a Resize block, either to a pixel size or by a percentage.
 * Execute checks its inputs and reads six settings through the private parameter helpers, each
 * falling back to a default when the parameter is missing or unparsable. It then maps the
 * interpolation choice to OpenCV flags and makes one Cv2.Resize call. Both branches return a clone
 * of the working Mat, so the caller owns the result and the input is left as it was.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class ResizeExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.Resize.Type;

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            // Rejecting an empty Mat also guarantees non-zero Width and Height for the
            // aspect-ratio divisions below.
            if (input.Empty())
                throw new ArgumentException("Входное изображение пустое.");

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            // Parameter keys come from nameof on ResizeBlockProperties, so renaming a property
            // there changes the key read here.
            var mode = GetEnumParameter(
                block,
                nameof(ResizeBlockProperties.Mode),
                ResizeMode.ExactSize);

            var width = GetIntParameter(
                block,
                nameof(ResizeBlockProperties.Width),
                800);

            var height = GetIntParameter(
                block,
                nameof(ResizeBlockProperties.Height),
                600);

            var scalePercent = GetDoubleParameter(
                block,
                nameof(ResizeBlockProperties.ScalePercent),
                100.0);

            var keepAspectRatio = GetBoolParameter(
                block,
                nameof(ResizeBlockProperties.KeepAspectRatio),
                false);

            var interpolation = GetEnumParameter(
                block,
                nameof(ResizeBlockProperties.Interpolation),
                ResizeInterpolation.Area);

            var interpolationFlags =
                OpenCvExpressionHelper.ToInterpolationFlags(interpolation);

            // Every other mode value, ScalePercent included, falls through to the percentage
            // branch below.
            if (mode == ResizeMode.ExactSize)
            {
                // Checked only in this branch, so an invalid Width or Height is ignored in
                // ScalePercent mode.
                if (width <= 0 || height <= 0)
                    throw new InvalidOperationException(
                        "Ширина и высота результата должны быть больше нуля.");

                var targetWidth = width;
                var targetHeight = height;

                // Fits the image inside the requested box without distortion. For a 1000x500 input
                // and 800x600, scaleByWidth is 0.8 and scaleByHeight 1.2; the smaller factor 0.8
                // wins and the output is 800x400.
                if (keepAspectRatio)
                {
                    var scaleByWidth = (double)targetWidth / input.Width;
                    var scaleByHeight = (double)targetHeight / input.Height;
                    var aspectScale = Math.Min(scaleByWidth, scaleByHeight);

                    // Math.Max keeps a thin image from rounding a side to zero: a 1000x1 input fit
                    // into 100x100 gives a height of round(0.1) = 0, raised to 1.
                    targetWidth = Math.Max(
                        1,
                        (int)Math.Round(input.Width * aspectScale));

                    targetHeight = Math.Max(
                        1,
                        (int)Math.Round(input.Height * aspectScale));
                }

                // Disposed on return; the Clone gives the caller an independent Mat.
                using var resized = new Mat();

                Cv2.Resize(
                    input,
                    resized,
                    new Size(targetWidth, targetHeight),
                    0,
                    0,
                    interpolationFlags);

                if (resized.Empty())
                    throw new InvalidOperationException(
                        "Resize вернул пустое изображение.");

                return resized.Clone();
            }

            // Zero or negative percentages throw; a value that did not parse has already become
            // 100.
            if (scalePercent <= 0.0)
                throw new InvalidOperationException(
                    "Масштаб должен быть больше 0%.");

            // Percent becomes a factor, so 50 gives 0.5 and 200 gives 2.
            var scale = scalePercent / 100.0;

            using var scaled = new Mat();

            // A zero Size makes OpenCV derive the output size by rounding input size times the
            // factors, so a 1000x500 input at 50% becomes 500x250.
            Cv2.Resize(
                input,
                scaled,
                new Size(0, 0),
                scale,
                scale,
                interpolationFlags);

            if (scaled.Empty())
                throw new InvalidOperationException(
                    "Resize вернул пустое изображение.");

            return scaled.Clone();
        }

        /// <summary>
        /// bool.TryParse accepts True or False in any letter case; other text, such as 1 or yes,
        /// gives the default.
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
        /// The first parameter with the exact name wins; integer text outside the int range fails
        /// to parse and gives the default.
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
        /// Float style with the invariant culture wants a dot as decimal separator, so "12,5"
        /// returns the default rather than 125.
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
        /// Names must match in case because ignoreCase is false; numeric text is also accepted by
        /// Enum.TryParse.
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
