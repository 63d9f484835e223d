/*
 * Reads PyrUpExecutor's int and enum settings from a ProjectBlock by exact name match, falling
 * back to the supplied default when the parameter is absent or its text does not convert;
 * duplicate names resolve to the first match.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PyrUpExecutor : IImageBlockExecutor
    {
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

            // ignoreCase is false, so a member name in the wrong case yields the default;
            // Enum.TryParse also accepts numeric text such as "1".
            return Enum.TryParse<TEnum>(
                parameter.Value,
                ignoreCase: false,
                out var result)
                ? result
                : defaultValue;
        }
    }
}
