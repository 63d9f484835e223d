using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes Scharr first derivatives along X, Y, or both. X and Y return 8-bit absolute
    /// gradients; Both returns an 8-bit blend.
    /// </summary>
    public sealed partial class ScharrExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// Writes into output either a gray conversion or a plain copy; output is always a new
        /// matrix, never the input itself.
        /// </summary>
        private static void PreprocessImage(
            Mat input,
            Mat output,
            bool convertToGray)
        {
            if (convertToGray &&
                input.Channels() != 1)
            {
                // The BGRA2GRAY code expects 4-channel input.
                Cv2.CvtColor(
                    input,
                    output,
                    ColorConversionCodes.BGRA2GRAY);

                return;
            }

            input.CopyTo(output);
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
