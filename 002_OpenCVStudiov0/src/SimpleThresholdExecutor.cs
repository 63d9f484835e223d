/*
 * Runs the SimpleThreshold block: it reads the threshold, maximum value and type stored for the
 * block, reduces the input to one gray channel, and applies Cv2.Threshold. The result is a new Mat
 * owned by the caller. The input is not written to, because PrepareGrayInput returns a separate
 * Mat that Execute disposes at the end of the call. ConvertThresholdType maps the project's own
 * enum onto OpenCV's ThresholdTypes.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Исполнитель блока SimpleThreshold.
    ///
    /// Вызывает OpenCvSharp.Cv2.Threshold и возвращает
    /// только результат этой конкретной операции.
    /// </summary>
    public sealed class SimpleThresholdExecutor : IImageBlockExecutor
    {
        public string BlockType => "SimpleThreshold";

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            // An empty Mat is rejected before any parameter is read, so the caller gets an
            // ArgumentException instead of an OpenCV error.
            if (input.Empty())
            {
                throw new ArgumentException(
                    "В SimpleThreshold передано пустое изображение.",
                    nameof(input));
            }

            double thresholdValue = projectManager.GetBlockParameter(
                block.Id,
                "ThresholdValue",
                128.0);

            double maxValue = projectManager.GetBlockParameter(
                block.Id,
                "MaxValue",
                255.0);

            SimpleThresholdType thresholdType =
                projectManager.GetBlockParameter(
                    block.Id,
                    "ThresholdType",
                    SimpleThresholdType.Binary);

            using Mat grayInput = PrepareGrayInput(input);

            ThresholdTypes openCvThresholdType = ConvertThresholdType(
                thresholdType);

            // output is created outside the try so the catch can dispose it if Threshold or the
            // empty check fails; on success, ownership passes to the caller.
            var output = new Mat();

            try
            {
                // With Binary, thresh 128 and maxval 255, a pixel of 130 becomes 255 and a pixel
                // of 100 becomes 0; with Trunc, 130 becomes 128 and 100 stays 100.
                Cv2.Threshold(
                    src: grayInput,
                    dst: output,
                    thresh: thresholdValue,
                    maxval: maxValue,
                    type: openCvThresholdType);

                if (output.Empty())
                {
                    throw new InvalidOperationException(
                        "SimpleThreshold вернул пустое изображение.");
                }

                return output;
            }
            catch
            {
                output.Dispose();
                throw;
            }
        }

        private static Mat PrepareGrayInput(Mat input)
        {
            // A one-channel image is cloned rather than returned as is, because Execute disposes
            // grayInput and must not dispose the caller's input.
            if (input.Channels() == 1)
                return input.Clone();

            if (input.Channels() == 3)
            {
                var gray = new Mat();

                Cv2.CvtColor(
                    src: input,
                    dst: gray,
                    code: ColorConversionCodes.BGR2GRAY);

                return gray;
            }

            if (input.Channels() == 4)
            {
                var gray = new Mat();

                Cv2.CvtColor(
                    src: input,
                    dst: gray,
                    code: ColorConversionCodes.BGRA2GRAY);

                return gray;
            }

            // Any channel count other than 1, 3 or 4, for example 2, is rejected.
            throw new NotSupportedException(
                $"SimpleThreshold не поддерживает изображение с числом каналов: {input.Channels()}.");
        }

        private static ThresholdTypes ConvertThresholdType(
            SimpleThresholdType thresholdType)
        {
            // Otsu and Triangle map to OpenCV flags that make Cv2.Threshold compute the threshold
            // from the image histogram, so the stored ThresholdValue does not set the cut in those
            // modes. Used alone, each flag combines with Binary, whose value is zero.
            return thresholdType switch
            {
                SimpleThresholdType.Binary =>
                    ThresholdTypes.Binary,

                SimpleThresholdType.BinaryInv =>
                    ThresholdTypes.BinaryInv,

                SimpleThresholdType.Trunc =>
                    ThresholdTypes.Trunc,

                SimpleThresholdType.ToZero =>
                    ThresholdTypes.Tozero,

                SimpleThresholdType.ToZeroInv =>
                    ThresholdTypes.TozeroInv,

                SimpleThresholdType.Otsu =>
                    ThresholdTypes.Otsu,

                SimpleThresholdType.Triangle =>
                    ThresholdTypes.Triangle,

                _ =>
                    throw new ArgumentOutOfRangeException(
                        nameof(thresholdType),
                        thresholdType,
                        "Неизвестный тип порога.")
            };
        }
    }
}
