/*
 * Checks the CopyMakeBorder settings before use: each of the four side widths through the same
 * size check, labelled by its parameter name, then the fill value.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Блок OpenCV Cv2.CopyMakeBorder для добавления полей вокруг изображения.
    /// </summary>
    public sealed partial class AddBorderExecutor : IImageBlockExecutor
    {
        private static void ValidateParameters(
            int top,
            int bottom,
            int left,
            int right,
            double borderValue)
        {
            ValidateBorderSize(top, nameof(top));
            ValidateBorderSize(bottom, nameof(bottom));
            ValidateBorderSize(left, nameof(left));
            ValidateBorderSize(right, nameof(right));

            // The IsNaN test is needed because NaN fails both range comparisons; 0 and 255
            // themselves are allowed.
            if (double.IsNaN(borderValue) ||
                double.IsInfinity(borderValue) ||
                borderValue < 0.0 ||
                borderValue > 255.0)
            {
                throw new ArgumentException(
                    "Значение фона должно быть от 0 до 255.");
            }
        }
    }
}
