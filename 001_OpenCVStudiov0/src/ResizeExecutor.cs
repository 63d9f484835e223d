using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Resizes either to an exact box or by a percentage. All parameters are read up front, even
    /// ones the chosen mode ignores.
    /// </summary>
    public sealed partial class ResizeExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// bool.TryParse accepts "True"/"False" in any case; anything else falls back to
        /// defaultValue.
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
