/*
 * Subtracts one number from every channel of every pixel of the pipeline image. Execute reads the
 * value from the block's text parameters, defaulting to 0 when it is missing or unparsable,
 * rejects NaN and infinity, and returns a clone of the result so the caller owns it.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class SubtractScalarExecutor : IImageBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.SubtractScalar.Type;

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

            var value = GetDoubleParameter(
                block,
                nameof(
                    SubtractScalarBlockProperties.Value),
                0.0);

            // double.TryParse accepts text such as "NaN" or "Infinity", so these values are
            // checked here after parsing.
            if (double.IsNaN(value) ||
                double.IsInfinity(value))
            {
                throw new InvalidOperationException(
                    "Значение вычитания должно быть конечным числом.");
            }

            using (var source = new Mat())
            using (var result = new Mat())
            {
                input.CopyTo(source);

                // For 8-bit data the results saturate, so 30 minus 50 gives 0, and a negative
                // value brightens instead.
                Cv2.Subtract(
                    source,
                    Scalar.All(value),
                    result);

                if (result.Empty())
                    throw new InvalidOperationException(
                        "Вычитание вернуло пустое изображение.");

                return result.Clone();
            }
        }

        /// <summary>
        /// Float style with invariant culture; text such as "2,5" returns the default.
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
    }
}
