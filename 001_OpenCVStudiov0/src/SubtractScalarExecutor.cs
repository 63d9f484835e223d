using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Subtracts a constant from each pixel with OpenCV saturation, e.g. 8-bit 10 - 20 gives 0.
    /// </summary>
    public sealed partial class SubtractScalarExecutor : IImageBlockExecutor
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
