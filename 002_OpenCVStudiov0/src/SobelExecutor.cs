/*
 * Runs the Sobel block. It reads six parameters for the block from the ProjectManager, validates
 * them again together with the image size, prepares a source image, and returns an 8-bit
 * absolute-gradient image owned by the caller. PrepareInput returns a separate Mat, and Execute
 * disposes it in its finally block. ExecuteSingleDirection computes one first derivative, while
 * ExecuteBothDirections computes both and averages their absolute values. Each helper disposes its
 * intermediate Mats and hands only its result back, disposing that too if a step throws.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Исполнитель блока оператора Собеля.
    ///
    /// Используются только Cv2.Sobel и Cv2.ConvertScaleAbs.
    /// Для направления Both выполняется два вызова Cv2.Sobel
    /// и затем объединение абсолютных градиентов.
    /// </summary>
    public sealed class SobelExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// These limits repeat those in SobelBlockProperties; keeping the two sets equal means a
        /// value accepted in the grid is not rejected here.
        /// </summary>
        private const double MinimumScale = 0.000001;
        private const double MaximumScale = 10000.0;

        private const double MinimumDelta = -1000000.0;
        private const double MaximumDelta = 1000000.0;

        public string BlockType => "Sobel";

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
            {
                throw new ArgumentException(
                    "В блок оператора Собеля передано пустое изображение.",
                    nameof(input));
            }

            // Keys and defaults match SobelBlockProperties; the values come straight from the
            // project and not through its setters, which is why they are checked again below.
            SobelDirection direction = projectManager.GetBlockParameter(
                block.Id,
                "Direction",
                SobelDirection.Both);

            int kernelSize = projectManager.GetBlockParameter(
                block.Id,
                "KernelSize",
                3);

            double scale = projectManager.GetBlockParameter(
                block.Id,
                "Scale",
                1.0);

            double delta = projectManager.GetBlockParameter(
                block.Id,
                "Delta",
                0.0);

            bool convertToGray = projectManager.GetBlockParameter(
                block.Id,
                "ConvertToGray",
                true);

            RotateBorderMode borderMode = projectManager.GetBlockParameter(
                block.Id,
                "BorderMode",
                RotateBorderMode.Reflect101);

            // Validation runs before any Mat is allocated, so a bad parameter or an image that is
            // too small throws with nothing to dispose.
            ValidateParameters(
                input,
                direction,
                kernelSize,
                scale,
                delta,
                borderMode);

            // Declared outside the try so finally can dispose whatever PrepareInput returned; it
            // stays null if PrepareInput throws, and the ?. then skips disposal.
            Mat? sourceForSobel = null;

            try
            {
                sourceForSobel = PrepareInput(
                    input,
                    convertToGray);

                // The helpers return new Mats that do not share sourceForSobel, so disposing
                // sourceForSobel in finally leaves the returned result intact.
                return direction switch
                {
                    SobelDirection.X =>
                        ExecuteSingleDirection(
                            sourceForSobel,
                            derivativeX: 1,
                            derivativeY: 0,
                            kernelSize,
                            scale,
                            delta,
                            borderMode),

                    SobelDirection.Y =>
                        ExecuteSingleDirection(
                            sourceForSobel,
                            derivativeX: 0,
                            derivativeY: 1,
                            kernelSize,
                            scale,
                            delta,
                            borderMode),

                    SobelDirection.Both =>
                        ExecuteBothDirections(
                            sourceForSobel,
                            kernelSize,
                            scale,
                            delta,
                            borderMode),

                    _ =>
                        throw new ArgumentOutOfRangeException(
                            nameof(direction),
                            direction,
                            "Неизвестное направление оператора Собеля.")
                };
            }
            finally
            {
                sourceForSobel?.Dispose();
            }
        }

        /// <summary>
        /// Оператор Собеля работает с оттенками серого.
        ///
        /// Если изображение уже одноканальное,
        /// повторное преобразование не требуется, поэтому
        /// возвращается его копия без изменений.
        /// </summary>
        private static Mat PrepareInput(
            Mat input,
            bool convertToGray)
        {
            // With conversion off, a colour image reaches Cv2.Sobel as is and is processed per
            // channel, giving a multichannel result; it is cloned because Execute disposes
            // whatever this method returns.
            if (!convertToGray)
                return input.Clone();

            int channels = input.Channels();

            // A one-channel image needs no conversion but is still cloned for the same ownership
            // reason.
            if (channels == 1)
                return input.Clone();

            var gray = new Mat();

            try
            {
                switch (channels)
                {
                    case 3:
                        Cv2.CvtColor(
                            src: input,
                            dst: gray,
                            code: ColorConversionCodes.BGR2GRAY);
                        break;

                    case 4:
                        Cv2.CvtColor(
                            src: input,
                            dst: gray,
                            code: ColorConversionCodes.BGRA2GRAY);
                        break;

                    // With conversion on, only 1, 3 or 4 channels are supported; for example a
                    // 2-channel image throws.
                    default:
                        throw new ArgumentException(
                            $"Автоматическое преобразование в серый не поддерживает изображение с количеством каналов: {channels}.",
                            nameof(input));
                }

                if (gray.Empty())
                {
                    throw new InvalidOperationException(
                        "Не удалось преобразовать входное изображение в оттенки серого.");
                }

                return gray;
            }
            catch
            {
                gray.Dispose();
                throw;
            }
        }

        private static Mat ExecuteSingleDirection(
            Mat input,
            int derivativeX,
            int derivativeY,
            int kernelSize,
            double scale,
            double delta,
            RotateBorderMode borderMode)
        {
            // derivative is disposed by using on every path; absoluteResult is disposed only on
            // failure and is otherwise returned to the caller.
            using var derivative = new Mat();
            var absoluteResult = new Mat();

            try
            {
                // The CV_32F depth keeps negative slopes and values above 255 that an 8-bit
                // destination would clip. Scale and delta are applied inside this call, before the
                // absolute value is taken.
                Cv2.Sobel(
                    src: input,
                    dst: derivative,
                    ddepth: MatType.CV_32F,
                    xorder: derivativeX,
                    yorder: derivativeY,
                    ksize: kernelSize,
                    scale: scale,
                    delta: delta,
                    borderType: ConvertBorderMode(borderMode));

                // Takes the absolute value and saturates to 8 bits: a derivative of -40 becomes
                // 40, and 300 becomes 255.
                Cv2.ConvertScaleAbs(
                    src: derivative,
                    dst: absoluteResult,
                    alpha: 1.0,
                    beta: 0.0);

                if (absoluteResult.Empty())
                {
                    throw new InvalidOperationException(
                        "Оператор Собеля вернул пустое изображение.");
                }

                return absoluteResult;
            }
            catch
            {
                absoluteResult.Dispose();
                throw;
            }
        }

        private static Mat ExecuteBothDirections(
            Mat input,
            int kernelSize,
            double scale,
            double delta,
            RotateBorderMode borderMode)
        {
            using var derivativeX = new Mat();
            using var derivativeY = new Mat();
            using var absoluteX = new Mat();
            using var absoluteY = new Mat();
            var combined = new Mat();

            try
            {
                // Converted once and shared by both Sobel calls.
                BorderTypes openCvBorderMode = ConvertBorderMode(borderMode);

                Cv2.Sobel(
                    src: input,
                    dst: derivativeX,
                    ddepth: MatType.CV_32F,
                    xorder: 1,
                    yorder: 0,
                    ksize: kernelSize,
                    scale: scale,
                    delta: delta,
                    borderType: openCvBorderMode);

                Cv2.Sobel(
                    src: input,
                    dst: derivativeY,
                    ddepth: MatType.CV_32F,
                    xorder: 0,
                    yorder: 1,
                    ksize: kernelSize,
                    scale: scale,
                    delta: delta,
                    borderType: openCvBorderMode);

                Cv2.ConvertScaleAbs(
                    src: derivativeX,
                    dst: absoluteX,
                    alpha: 1.0,
                    beta: 0.0);

                Cv2.ConvertScaleAbs(
                    src: derivativeY,
                    dst: absoluteY,
                    alpha: 1.0,
                    beta: 0.0);

                // Averages the two absolute gradients with weight 0.5 each, and dtype -1 keeps the
                // 8-bit type: absoluteX 200 and absoluteY 100 give 150.
                Cv2.AddWeighted(
                    src1: absoluteX,
                    alpha: 0.5,
                    src2: absoluteY,
                    beta: 0.5,
                    gamma: 0.0,
                    dst: combined,
                    dtype: -1);

                if (combined.Empty())
                {
                    throw new InvalidOperationException(
                        "Не удалось объединить градиенты Собеля по направлениям X и Y.");
                }

                return combined;
            }
            catch
            {
                // Only combined needs disposal here, since the four intermediate Mats are released
                // by their using declarations.
                combined.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Maps Constant, Replicate, Reflect and Reflect101 to OpenCV border types; any other value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static BorderTypes ConvertBorderMode(
            RotateBorderMode mode)
        {
            return mode switch
            {
                RotateBorderMode.Constant => BorderTypes.Constant,
                RotateBorderMode.Replicate => BorderTypes.Replicate,
                RotateBorderMode.Reflect => BorderTypes.Reflect,
                RotateBorderMode.Reflect101 => BorderTypes.Reflect101,
                _ =>
                    throw new ArgumentOutOfRangeException(
                        nameof(mode),
                        mode,
                        "Неизвестный режим обработки границ.")
            };
        }

        private static void ValidateParameters(
            Mat input,
            SobelDirection direction,
            int kernelSize,
            double scale,
            double delta,
            RotateBorderMode borderMode)
        {
            // Enum.IsDefined catches integer values cast to either enum that match no declared
            // member.
            if (!Enum.IsDefined(direction))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(direction),
                    direction,
                    "Неизвестное направление оператора Собеля.");
            }

            ValidateKernelSize(kernelSize);
            ValidateScale(scale);
            ValidateDelta(delta);

            if (!Enum.IsDefined(borderMode))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(borderMode),
                    borderMode,
                    "Неизвестный режим обработки границ.");
            }

            // The image must be at least as wide and as tall as the aperture: a 2×10 image with
            // kernel 3 throws, while kernel 1 is accepted.
            if (input.Width < kernelSize ||
                input.Height < kernelSize)
            {
                throw new ArgumentException(
                    $"Размер ядра {kernelSize} × {kernelSize} превышает размер изображения {input.Width} × {input.Height}.",
                    nameof(input));
            }
        }

        /// <summary>
        /// Repeats the SobelBlockProperties check: only 1, 3, 5 or 7 pass.
        /// </summary>
        private static void ValidateKernelSize(int value)
        {
            if (value is not 1 and not 3 and not 5 and not 7)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Размер ядра Собеля должен быть равен 1, 3, 5 или 7.");
            }
        }

        /// <summary>
        /// NaN and infinities are tested explicitly because NaN fails both range comparisons and
        /// would otherwise get through.
        /// </summary>
        private static void ValidateScale(double value)
        {
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                value < MinimumScale ||
                value > MaximumScale)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Масштаб должен находиться в диапазоне от {MinimumScale} до {MaximumScale}.");
            }
        }

        private static void ValidateDelta(double value)
        {
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                value < MinimumDelta ||
                value > MaximumDelta)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Смещение должно находиться в диапазоне от {MinimumDelta} до {MaximumDelta}.");
            }
        }
    }
}
