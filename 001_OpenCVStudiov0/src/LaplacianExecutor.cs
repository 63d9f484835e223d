/*
 * Computes a Laplacian of an OpenCV image and always returns a 64-bit floating-point Mat. The
 * input is first cloned or reduced to grayscale, the kernel size is forced to 1, 3, 5 or 7, and
 * the border mode is mapped to an OpenCV border type by name. Double and float images are filtered
 * at their own depth. Any other depth goes through 8-bit, is filtered into signed 16-bit and is
 * scaled down as it is widened. Each helper returns a new Mat that the caller must dispose.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class LaplacianExecutor : IImageBlockExecutor
    {
        private static int NormalizeKernelSize(int kernelSize)
        {
            // Only the odd sizes 1 to 7 pass; anything else, such as 9, 4 or 0, silently becomes
            // 1.
            if (kernelSize != 1 &&
                kernelSize != 3 &&
                kernelSize != 5 &&
                kernelSize != 7)
            {
                return 1;
            }

            return kernelSize;
        }

        private static Mat NormalizeInput(
            Mat input,
            bool convertToGray)
        {
            // Both early exits clone, so the result is always a separate Mat that the caller owns
            // and may dispose without touching the input.
            if (!convertToGray)
            {
                return input.Clone();
            }

            if (input.Channels() == 1)
            {
                return input.Clone();
            }

            Mat gray = new Mat();

            Cv2.CvtColor(
                input,
                gray,
                ColorConversionCodes.BGR2GRAY);

            // For four-channel input the BGR2GRAY result is discarded and the conversion is redone
            // with the BGRA code.
            if (input.Channels() == 4)
            {
                gray.Dispose();

                gray = new Mat();

                Cv2.CvtColor(
                    input,
                    gray,
                    ColorConversionCodes.BGRA2GRAY);
            }

            return gray;
        }

        private static Mat CalculateLaplacian(
            Mat source,
            int kernelSize,
            double scale,
            double delta,
            RotateBorderMode borderMode)
        {
            BorderTypes borderType = ToBorderType(borderMode);

            // Every branch ends in a CV_64F Mat. Temporaries are disposed by their using
            // declarations, and only the returned Mat passes to the caller.
            if (source.Depth() == MatType.CV_64F)
            {
                Mat result64 = new Mat();

                Cv2.Laplacian(
                    source,
                    result64,
                    MatType.CV_64F,
                    kernelSize,
                    scale,
                    delta,
                    borderType);

                return result64;
            }

            if (source.Depth() == MatType.CV_32F)
            {
                using Mat result32 = new Mat();

                Cv2.Laplacian(
                    source,
                    result32,
                    MatType.CV_32F,
                    kernelSize,
                    scale,
                    delta,
                    borderType);

                return ConvertToFloat64(result32);
            }

            using Mat source8 = ConvertToUnsigned8(source);

            using Mat resultSigned = new Mat();

            // Other depths reach this point; unless already 8-bit they are min-max stretched
            // first. The 16S output keeps negative responses that an 8-bit destination would clip.
            Cv2.Laplacian(
                source8,
                resultSigned,
                MatType.CV_16S,
                kernelSize,
                scale,
                delta,
                borderType);

            return ConvertSigned16ToFloat64(resultSigned);
        }

        private static BorderTypes ToBorderType(RotateBorderMode borderMode)
        {
            // Mapping is by member name: a RotateBorderMode value whose name also exists in
            // BorderTypes maps to that member, and any other falls back to BorderTypes.Default.
            if (Enum.TryParse(
                borderMode.ToString(),
                out BorderTypes borderType))
            {
                return borderType;
            }

            return BorderTypes.Default;
        }

        private static Mat ConvertToFloat64(Mat source)
        {
            Mat result = new Mat();

            source.ConvertTo(
                result,
                MatType.CV_64FC(source.Channels()));

            return result;
        }

        private static Mat ConvertToUnsigned8(Mat source)
        {
            if (source.Depth() == MatType.CV_8U)
            {
                return source.Clone();
            }

            double minimum;
            double maximum;

            Cv2.MinMaxLoc(
                source,
                out minimum,
                out maximum);

            // A flat image, with every value equal, would divide by zero below, so it yields an
            // all-zero 8-bit image of the same size and channel count.
            if (maximum <= minimum)
            {
                return new Mat(
                    source.Rows,
                    source.Cols,
                    MatType.CV_8UC(source.Channels()),
                    Scalar.All(0));
            }

            // Linear stretch of [minimum, maximum] onto [0, 255]: with minimum -10 and maximum 30,
            // scale is 6.375 and offset is 63.75, so -10 becomes 0 and 30 becomes 255.
            double scale = 255.0 / (maximum - minimum);
            double offset = -minimum * scale;

            Mat result = new Mat();

            source.ConvertTo(
                result,
                MatType.CV_8UC(source.Channels()),
                scale,
                offset);

            return result;
        }

        /// <summary>
        /// A one-channel 16S input is divided element by element below; a colour one is converted
        /// with the same quarter scale, every channel alike.
        /// </summary>
        private static Mat ConvertSigned16ToFloat64(Mat signed16)
        {
            if (signed16.Channels() != 1)
            {
                Mat convertedChannels = new Mat();
                signed16.ConvertTo(convertedChannels, MatType.CV_64FC(signed16.Channels()), 1 / 4.0);
                return convertedChannels;
            }

            int rows = signed16.Rows;
            int columns = signed16.Cols;

            // The single-channel path copies the data into a managed array, divides each value and
            // writes a new CV_64FC1 Mat; for example, a 16S value of -6 becomes -1.5.
            signed16.GetRectangularArray(out short[,] source);

            double[,] result = new double[rows, columns];

            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    result[row, column] = source[row, column] / 4.0;
                }
            }

            Mat converted = new Mat(
                rows,
                columns,
                MatType.CV_64FC1);

            converted.SetRectangularArray(result);

            return converted;
        }
    }
}
