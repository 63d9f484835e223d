using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Computes Sobel derivatives along X, Y, or both. X and Y return 8-bit absolute gradients; Both
    /// returns an 8-bit blend.
    /// </summary>
    public sealed partial class SobelExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// Copies unless conversion is both requested and needed; the output is always a separate
        /// matrix from the input.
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
