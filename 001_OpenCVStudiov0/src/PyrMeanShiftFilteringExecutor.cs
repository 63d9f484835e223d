/*
 * Parameter readers for PyrMeanShiftFilteringExecutor that turn a ProjectBlock's text values into
 * a double or an int. Both look up the first parameter with an exactly matching name and return
 * the supplied default when it is missing or does not parse.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PyrMeanShiftFilteringExecutor : IImageBlockExecutor
    {
        private static double GetDoubleParameter(
            ProjectBlock block,
            string parameterName,
            double defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            // NumberStyles.Float with the invariant culture expects a dot as decimal separator and
            // allows an exponent, so "1.5e1" gives 15 while "1,5" gives the default.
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
    }
}
