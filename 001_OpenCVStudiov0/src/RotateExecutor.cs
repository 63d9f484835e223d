using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Rotates about the image centre with WarpAffine, optionally enlarging the canvas to fit the
    /// whole rotated image.
    /// </summary>
    public sealed partial class RotateExecutor : IImageBlockExecutor
    {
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
