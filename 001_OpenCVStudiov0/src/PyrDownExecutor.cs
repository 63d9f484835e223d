/*
 * Reads PyrDownExecutor's settings out of a ProjectBlock. Each helper takes the first parameter
 * whose Name equals the requested name exactly and converts its text. It returns the caller's
 * default when the name is absent or the text does not convert, so a block with missing or
 * malformed settings still runs.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PyrDownExecutor : IImageBlockExecutor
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

            // Invariant culture with NumberStyles.Integer accepts a sign and surrounding spaces
            // but no group separators, so "1,000" yields the default.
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

            return Enum.TryParse<TEnum>(
                parameter.Value,
                ignoreCase: false,
                out var result)
                ? result
                : defaultValue;
        }
    }
}
