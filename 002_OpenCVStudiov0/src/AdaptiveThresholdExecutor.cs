/*
 * Turns one image into a binary image with Cv2.AdaptiveThreshold, which compares each pixel with a
 * threshold computed from its own neighbourhood. Settings are read from the project manager with
 * the same defaults the properties class uses and validated again before any image work. The input
 * becomes a single-channel copy, the enum settings are mapped to OpenCV flags, and the caller
 * receives a new Mat while the temporary gray image is disposed.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Блок адаптивной пороговой бинаризации Cv2.AdaptiveThreshold.
    /// </summary>
    public sealed partial class AdaptiveThresholdExecutor : IImageBlockExecutor
    {
        public string BlockType => "AdaptiveThreshold";

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            // An empty Mat is rejected up front as an argument error instead of failing inside
            // OpenCV.
            if (input.Empty())
            {
                throw new ArgumentException(
                    "В AdaptiveThreshold передано пустое изображение.",
                    nameof(input));
            }

            AdaptiveThresholdMethodMode method = projectManager.GetBlockParameter(
                block.Id,
                "Method",
                AdaptiveThresholdMethodMode.Gaussian);

            AdaptiveThresholdTypeMode thresholdType = projectManager.GetBlockParameter(
                block.Id,
                "ThresholdType",
                AdaptiveThresholdTypeMode.Binary);

            double maxValue = projectManager.GetBlockParameter(
                block.Id,
                "MaxValue",
                255.0);

            int blockSize = projectManager.GetBlockParameter(
                block.Id,
                "BlockSize",
                11);

            double c = projectManager.GetBlockParameter(
                block.Id,
                "C",
                2.0);

            // Runs before any Mat is allocated, so a bad setting throws with nothing to dispose.
            ValidateParameters(maxValue, blockSize, c);

            Mat grayInput = null;
            Mat output = null;

            try
            {
                // A throw inside the try disposes output in catch, grayInput is released in
                // finally on both paths, and on success the caller owns output.
                grayInput = PrepareGrayInput(input);

                AdaptiveThresholdTypes adaptiveMethod = ConvertMethod(method);
                ThresholdTypes thresholdFlag = ConvertThresholdType(thresholdType);

                output = new Mat();

                // With Gaussian, Binary, MaxValue 255, BlockSize 11 and C 2, each pixel's
                // threshold is the Gaussian-weighted sum of its 11×11 neighbourhood minus 2;
                // pixels above it become 255, the rest 0.
                Cv2.AdaptiveThreshold(
                    grayInput,
                    output,
                    maxValue,
                    adaptiveMethod,
                    thresholdFlag,
                    blockSize,
                    c);

                if (output.Empty())
                {
                    throw new InvalidOperationException(
                        "AdaptiveThreshold вернул пустое изображение.");
                }

                return output;
            }
            catch
            {
                output?.Dispose();
                throw;
            }
            finally
            {
                grayInput?.Dispose();
            }
        }

        private static Mat PrepareGrayInput(Mat input)
        {
            // The single-channel input is cloned rather than returned, so the finally in Execute
            // can dispose grayInput without disposing the caller's image.
            if (input.Channels() == 1)
                return input.Clone();

            Mat gray = null;

            try
            {
                gray = new Mat();

                // Three channels are read as BGR and four as BGRA; any other count, such as two,
                // throws NotSupportedException after the catch frees the allocated Mat.
                if (input.Channels() == 3)
                {
                    Cv2.CvtColor(input, gray, ColorConversionCodes.BGR2GRAY);
                    return gray;
                }

                if (input.Channels() == 4)
                {
                    Cv2.CvtColor(input, gray, ColorConversionCodes.BGRA2GRAY);
                    return gray;
                }

                throw new NotSupportedException(
                    $"AdaptiveThreshold не поддерживает изображение с числом каналов {input.Channels()}.");
            }
            catch
            {
                gray?.Dispose();
                throw;
            }
        }

        private static AdaptiveThresholdTypes ConvertMethod(
            AdaptiveThresholdMethodMode method)
        {
            // Mean uses the plain neighbourhood average and Gaussian a Gaussian-weighted sum; any
            // other enum value, such as an undefined stored number, throws here.
            return method switch
            {
                AdaptiveThresholdMethodMode.Mean =>
                    AdaptiveThresholdTypes.MeanC,

                AdaptiveThresholdMethodMode.Gaussian =>
                    AdaptiveThresholdTypes.GaussianC,

                _ =>
                    throw new ArgumentOutOfRangeException(
                        nameof(method),
                        method,
                        "Неизвестный метод адаптивного порога.")
            };
        }

        private static ThresholdTypes ConvertThresholdType(
            AdaptiveThresholdTypeMode thresholdType)
        {
            // Binary sets pixels above the threshold to MaxValue and the rest to 0; BinaryInv does
            // the reverse.
            return thresholdType switch
            {
                AdaptiveThresholdTypeMode.Binary =>
                    ThresholdTypes.Binary,

                AdaptiveThresholdTypeMode.BinaryInv =>
                    ThresholdTypes.BinaryInv,

                _ =>
                    throw new ArgumentOutOfRangeException(
                        nameof(thresholdType),
                        thresholdType,
                        "Неизвестный тип адаптивного порога.")
            };
        }

        private static void ValidateParameters(
            double maxValue,
            int blockSize,
            double c)
        {
            if (double.IsNaN(maxValue) ||
                double.IsInfinity(maxValue) ||
                maxValue < 0.0 ||
                maxValue > 255.0)
            {
                throw new ArgumentException("MaxValue должен быть от 0 до 255.");
            }

            // One check covers range and parity: 11 passes, while 2, 12 and 257 throw.
            if (blockSize < 3 ||
                blockSize > 255 ||
                blockSize % 2 == 0)
            {
                throw new ArgumentException(
                    "BlockSize должен быть нечётным числом от 3 до 255.");
            }

            if (double.IsNaN(c) ||
                double.IsInfinity(c) ||
                c < -255.0 ||
                c > 255.0)
            {
                throw new ArgumentException(
                    "Поправка C должна быть от -255 до 255.");
            }
        }
    }
}
