/*
 * Computes an 8-bit Laplacian edge response for a block. Execute reads five parameters with the
 * same keys and defaults as LaplacianBlockProperties and validates them together with the image
 * size. PrepareInput then produces a grayscale or copied source. Cv2.Laplacian writes into a
 * 16-bit signed buffer, and Cv2.ConvertScaleAbs folds that back into 8-bit absolute values. The
 * source and the buffer are disposed by using declarations; the output belongs to the caller and
 * is disposed here only when a step throws.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок вычисления Лапласиана изображения.
///
/// Использует OpenCVSharp-фасад Cv2.Laplacian. Второй производный фильтр
/// выполняется с глубиной CV_16S. Затем результат приводится к CV_8U
/// через Cv2.ConvertScaleAbs и возвращается вызывающему коду.
/// Изображение CV_16S не публикуется в конвейер, счётчик ссылок
/// OpenCV Mat освобождается внутри этого метода.
/// </summary>
public sealed partial class LaplacianExecutor : IImageBlockExecutor
{
    /// <summary>
    /// These limits repeat those in LaplacianBlockProperties, so values saved from the grid and
    /// values checked here agree.
    /// </summary>
    private const double MinimumScale = 0.000001d;
    private const double MaximumScale = 10000.0d;
    private const double MinimumDelta = -1000000.0d;
    private const double MaximumDelta = 1000000.0d;

    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    public string BlockType => "Laplacian";

    /// <summary>
    /// Выполняет вычисление оператора Лапласа.
    /// </summary>
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
            throw new ArgumentException(
                "В блок оператора Лапласа передано пустое изображение.",
                nameof(input));

        int kernelSize =
            projectManager.GetBlockParameter(
                block.Id,
                "KernelSize",
                3);

        double scale =
            projectManager.GetBlockParameter(
                block.Id,
                "Scale",
                1.0d);

        double delta =
            projectManager.GetBlockParameter(
                block.Id,
                "Delta",
                0.0d);

        bool convertToGray =
            projectManager.GetBlockParameter(
                block.Id,
                "ConvertToGray",
                true);

        RotateBorderMode borderMode =
            projectManager.GetBlockParameter(
                block.Id,
                "BorderMode",
                RotateBorderMode.Reflect101);

        // Validation runs before any Mat is created, so a rejected parameter allocates nothing.
        ValidateParameters(
            input,
            kernelSize,
            scale,
            delta,
            borderMode);

        using Mat sourceForLaplacian =
            PrepareInput(input, convertToGray);

        using Mat signedOutput = new Mat();

        // There is no using here because the output passes to the caller when it is returned.
        Mat output = new Mat();

        try
        {
            // CV_16S keeps negative responses and values above 255, which an 8-bit destination
            // would saturate to 0 or 255. The response is multiplied by scale and then has delta
            // added before it is stored.
            Cv2.Laplacian(
                sourceForLaplacian,
                signedOutput,
                MatType.CV_16S,
                kernelSize,
                scale,
                delta,
                ConvertBorderMode(borderMode));

            // ConvertScaleAbs takes absolute values and saturates them to 8 bits, so -40 becomes
            // 40 and -300 becomes 255. Alpha 1 and beta 0 add no further scaling, because scale
            // and delta were already applied.
            Cv2.ConvertScaleAbs(
                signedOutput,
                output,
                alpha: 1.0d,
                beta: 0.0d);

            if (output.Empty())
                throw new InvalidOperationException(
                    "Оператор Лапласа вернул пустое изображение.");

            return output;
        }
        catch
        {
            output.Dispose();

            throw;
        }
    }

    /// <summary>
    /// Подготавливает входное изображение для вычисления Лапласа.
    ///
    /// В режиме ConvertToGray любое многоканальное изображение
    /// преобразуется в одноканальное серое до вычисления.
    /// Одноканальное входное изображение копируется без изменения.
    /// </summary>
    private static Mat PrepareInput(
        Mat input,
        bool convertToGray)
    {
        // The input is cloned even without conversion, so the Mat disposed by the using
        // declaration in Execute is never the caller's. With the switch off, a colour image keeps
        // its channel count through the Laplacian and in the 8-bit result.
        if (!convertToGray)
            return input.Clone();

        int channels = input.Channels();

        if (channels == 1)
            return input.Clone();

        Mat gray = new Mat();

        try
        {
            // Three channels are read as BGR and four as BGRA. Any other count, such as two,
            // reaches the default branch and throws.
            switch (channels)
            {
                case 3:
                    Cv2.CvtColor(
                        input,
                        gray,
                        ColorConversionCodes.BGR2GRAY);
                    break;

                case 4:
                    Cv2.CvtColor(
                        input,
                        gray,
                        ColorConversionCodes.BGRA2GRAY);
                    break;

                default:
                    throw new ArgumentException(
                        $"Автоматическое преобразование в серый " +
                        $"не поддерживает изображение с количеством каналов: " +
                        $"{channels}.",
                        nameof(input));
            }

            if (gray.Empty())
                throw new InvalidOperationException(
                    "Не удалось преобразовать входное изображение в оттенки серого.");

            return gray;
        }
        catch
        {
            gray.Dispose();

            throw;
        }
    }

    /// <summary>
    /// Преобразует внутреннее перечисление режима границ
    /// в константу BorderTypes, ожидаемую OpenCVSharp.
    /// </summary>
    private static BorderTypes ConvertBorderMode(
        RotateBorderMode mode)
    {
        // Each of the four handled RotateBorderMode members maps to the BorderTypes member of the
        // same name; any other value throws here.
        return mode switch
        {
            RotateBorderMode.Constant =>
                BorderTypes.Constant,

            RotateBorderMode.Replicate =>
                BorderTypes.Replicate,

            RotateBorderMode.Reflect =>
                BorderTypes.Reflect,

            RotateBorderMode.Reflect101 =>
                BorderTypes.Reflect101,

            _ =>
                throw new ArgumentOutOfRangeException(
                    nameof(mode),
                    mode,
                    "Неизвестный режим обработки границ.")
        };
    }

    private static void ValidateParameters(
        Mat input,
        int kernelSize,
        double scale,
        double delta,
        RotateBorderMode borderMode)
    {
        ValidateKernelSize(kernelSize);
        ValidateScale(scale);
        ValidateDelta(delta);

        // Enum.IsDefined rejects a stored number that names no member of the enum, such as 99.
        if (!Enum.IsDefined(borderMode))
            throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим обработки границ.");

        // An image smaller than the kernel in either dimension is refused. Example: a 5 × 4 image
        // with kernel size 5 fails on its height, since 4 < 5.
        if (input.Width < kernelSize ||
            input.Height < kernelSize)
        {
            throw new ArgumentException(
                $"Размер ядра {kernelSize} × {kernelSize} " +
                $"превышает размер изображения " +
                $"{input.Width} × {input.Height}.",
                nameof(input));
        }
    }

    private static void ValidateKernelSize(int value)
    {
        // Only 1, 3, 5 and 7 pass; for example, 2 or 9 throws.
        if (value != 1 &&
            value != 3 &&
            value != 5 &&
            value != 7)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Размер ядра оператора Лапласа " +
                "должен быть равен 1, 3, 5 или 7.");
        }
    }

    private static void ValidateScale(double value)
    {
        // NaN is tested explicitly because it fails every comparison and would otherwise pass both
        // range checks.
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < MinimumScale ||
            value > MaximumScale)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Масштаб должен находиться в диапазоне от " +
                $"{MinimumScale} до {MaximumScale}.");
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
                $"Смещение должно находиться в диапазоне от " +
                $"{MinimumDelta} до {MaximumDelta}.");
        }
    }
}
