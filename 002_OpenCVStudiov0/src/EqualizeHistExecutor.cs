using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Выравнивает гистограмму одноканального 8-битного изображения.
    /// </summary>
    public sealed class EqualizeHistExecutor : IImageBlockExecutor
    {        
        /// <summary>
        /// Возвращает тип блока, обслуживаемого данным исполнителем.
        /// </summary>
        public string BlockType => "EqualizeHist";

        /// <summary>
        /// Выполняет выравнивание гистограммы входного изображения.
        /// </summary>
        /// <param name="input">Входное изображение.</param>
        /// <param name="block">Выполняемый блок проекта.</param>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <returns>Новое одноканальное 8-битное изображение.</returns>
        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
                throw new ArgumentException("В EqualizeHist передано пустое изображение.", nameof(input));

            bool convertToGray =
                projectManager.GetBlockParameter(
                    block.Id,
                    "ConvertToGray",
                    true);

            // The prepared image is always a new matrix, even for 8-bit grey input, so disposing
            // it here never frees the caller's input.
            using var preparedInput = PrepareGrayInput(input, convertToGray);

            var result = new Mat();

            try
            {
                // EqualizeHist requires a single-channel 8-bit image, which PrepareGrayInput
                // guarantees.
                Cv2.EqualizeHist(preparedInput, result);

                if (result.Empty())
                    throw new InvalidOperationException("EqualizeHist вернул пустое изображение.");

                return result;
            }
            catch
            {
                // The result is released only on failure; on success the caller owns it.
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Подготавливает одноканальное 8-битное изображение для EqualizeHist.
        /// Требование OpenCV, реализованное явно.
        /// </summary>
        private static Mat PrepareGrayInput(Mat input, bool convertToGray)
        {
            // Single-channel input is accepted whatever the setting, because no colour conversion
            // is needed.
            if (input.Channels() == 1)
                return EnsureByteImage(input);

            // With conversion turned off, multi-channel input stops the block instead of being
            // changed silently.
            if (!convertToGray)
            {
                throw new InvalidOperationException(
                    "EqualizeHist работает только с одноканальным изображением. " +
                    "Включите параметр «Преобразовать в серое» или добавьте перед ним блок цветового канала.");
            }

            var gray = new Mat();

            try
            {
                switch (input.Channels())
                {
                    case 3:
                        Cv2.CvtColor(input, gray, ColorConversionCodes.BGR2GRAY);
                        break;

                    case 4:
                        Cv2.CvtColor(input, gray, ColorConversionCodes.BGRA2GRAY);
                        break;

                    default:
                        throw new NotSupportedException(
                            $"EqualizeHist не поддерживает изображение с количеством каналов: {input.Channels()}.");
                }

                // For 8-bit input the grey image is already CV_8UC1 and is returned without a
                // second copy.
                if (gray.Type() == MatType.CV_8UC1)
                    return gray;

                var byteGray = new Mat();

                try
                {
                    // Depths other than 8-bit are stretched to 0..255; for example, a 16-bit range
                    // of 1000..2000 keeps its levels instead of saturating at 255.
                    Cv2.Normalize(gray, byteGray, 0, 255, NormTypes.MinMax, MatType.CV_8U);
                    return byteGray;
                }
                catch
                {
                    byteGray.Dispose();
                    throw;
                }
                finally
                {
                    // The intermediate grey image is always freed, since only byteGray is
                    // returned.
                    gray.Dispose();
                }
            }
            catch
            {
                // The failure path frees gray a second time after the inner finally has already
                // done so; Mat.Dispose can safely be called again.
                gray.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Возвращает копию изображения, если исходный тип уже соответствует CV_8UC1,
        /// иначе выполняет явное преобразование.
        /// </summary>
        private static Mat EnsureByteImage(Mat input)
        {
            // A clone keeps the result separate from the input, so the caller's using block never
            // disposes the pipeline image.
            if (input.Type() == MatType.CV_8UC1)
                return input.Clone();

            var byteImage = new Mat();

            try
            {
                // This path only receives single-channel input, so the stretched result is
                // CV_8UC1.
                Cv2.Normalize(input, byteImage, 0, 255, NormTypes.MinMax, MatType.CV_8U);
                return byteImage;
            }
            catch
            {
                byteImage.Dispose();
                throw;
            }
        }
    }
}
