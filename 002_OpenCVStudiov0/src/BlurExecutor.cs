/*
 * Applies one of four OpenCV smoothing filters to an image and returns the result as a new Mat the
 * caller must dispose. Parameters are read from the project manager on every call, under the same
 * keys and defaults as the blur property wrapper. They are validated as a set before any OpenCV
 * call, so an invalid combination throws before output is allocated. If anything fails after
 * allocation, the output is disposed before the exception propagates.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Шаг обработки одного блока размытия. Читает параметры из ProjectManager
/// и возвращает новую Mat.
/// </summary>
public sealed partial class BlurExecutor : IImageBlockExecutor
{
    public string BlockType => "Blur";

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
                "В блок Blur передано пустое изображение.",
                nameof(input));
        }

        BlurTypeMode blurType = projectManager.GetBlockParameter(
            block.Id,
            "BlurType",
            BlurTypeMode.Gaussian);

        int kernelWidth = projectManager.GetBlockParameter(
            block.Id,
            "KernelWidth",
            5);

        int kernelHeight = projectManager.GetBlockParameter(
            block.Id,
            "KernelHeight",
            5);

        double sigmaX = projectManager.GetBlockParameter(
            block.Id,
            "SigmaX",
            default(double));

        ValidateParameters(
            blurType,
            kernelWidth,
            kernelHeight,
            sigmaX);

        Mat output = new();

        try
        {
            switch (blurType)
            {
                case BlurTypeMode.Average:
                    Cv2.Blur(
                        input,
                        output,
                        new Size(kernelWidth, kernelHeight));
                    break;

                // A sigmaY of 0 makes OpenCV reuse sigmaX. With sigmaX at its default of 0, OpenCV
                // derives sigma from the kernel size, so a 5×5 kernel works with no sigma set.
                case BlurTypeMode.Gaussian:
                    Cv2.GaussianBlur(
                        input,
                        output,
                        new Size(kernelWidth, kernelHeight),
                        sigmaX,
                        sigmaY: 0d);
                    break;

                // Only kernelWidth is passed because median blur takes a single square aperture;
                // validation has already forced the height to equal the width.
                case BlurTypeMode.Median:
                    Cv2.MedianBlur(
                        input,
                        output,
                        kernelWidth);
                    break;

                // kernelWidth serves as the neighbourhood diameter, and sigmaX as both the colour
                // sigma and the space sigma; kernelHeight is ignored.
                case BlurTypeMode.Bilateral:
                    Cv2.BilateralFilter(
                        input,
                        output,
                        kernelWidth,
                        sigmaX,
                        sigmaX);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(blurType),
                        blurType,
                        "Неизвестный тип размытия.");
            }

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "Блок Blur вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            // Without this, the allocated native Mat would leak whenever a filter call or the
            // empty-result check throws.
            output.Dispose();
            throw;
        }
    }

    private static void ValidateParameters(
        BlurTypeMode blurType,
        int kernelWidth,
        int kernelHeight,
        double sigmaX)
    {
        if (kernelWidth < 1)
        {
            throw new ArgumentOutOfRangeException(
                nameof(kernelWidth),
                "Ширина ядра должна быть больше нуля.");
        }

        if (kernelHeight < 1)
        {
            throw new ArgumentOutOfRangeException(
                nameof(kernelHeight),
                "Высота ядра должна быть больше нуля.");
        }

        // The rules differ by type. Gaussian needs both sizes odd. Median needs an odd width equal
        // to the height, so the height is odd too. Average and Bilateral accept any size of at
        // least 1. For example, a 4×5 Gaussian fails on width, and a 5×7 Median fails the equality
        // check.
        if (blurType is BlurTypeMode.Gaussian or BlurTypeMode.Median)
        {
            if (kernelWidth % 2 == 0)
            {
                throw new ArgumentException(
                    "Ширина ядра должна быть нечётной.");
            }
        }

        if (blurType == BlurTypeMode.Gaussian && kernelHeight % 2 == 0)
        {
            throw new ArgumentException(
                "Высота ядра должна быть нечётной.");
        }

        if (blurType == BlurTypeMode.Median && kernelWidth != kernelHeight)
        {
            throw new ArgumentException(
                "Для Median ширина и высота ядра должны совпадать.");
        }

        if (sigmaX < 0d)
        {
            throw new ArgumentOutOfRangeException(
                nameof(sigmaX),
                "Sigma X не может быть отрицательной.");
        }
    }
}
