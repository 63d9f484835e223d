/*
 * Applies a median blur with the kernel size stored for the block. The size is read from the
 * project manager with default 5, checked for range and oddness, and checked against the image so
 * that neither side is smaller than the kernel. The output Mat is allocated before the blur. If
 * the blur or the empty-result check throws, the output is disposed and the exception rethrown.
 * The checks repeat those in MedianBlurBlockProperties because the stored value is read directly
 * and may not have passed through that setter.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Image-in, image-out block that applies Cv2.MedianBlur. The caller owns the returned Mat.
/// Applies Cv2.MedianBlur, which requires an odd kernel size greater than 1.
/// </summary>
public sealed partial class MedianBlurExecutor : IImageBlockExecutor
{
    private const int MinimumKernelSize = 3;
    private const int MaximumKernelSize = 99;

    public string BlockType => "MedianBlur";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // An empty Mat is rejected before any parameter is read.
        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок медианного фильтра передано пустое изображение.",
                nameof(input));
        }

        int kernelSize =
            projectManager.GetBlockParameter(
                block.Id,
                "KernelSize",
                5);

        ValidateKernelSize(kernelSize);
        // Example: a 4 × 10 image with kernel 5 throws, because the width 4 is below 5.
        ValidateImageSize(input, kernelSize);

        Mat output = new Mat();

        try
        {
            Cv2.MedianBlur(
                input,
                output,
                kernelSize);

            // Treats an empty result as a failure, so callers never receive an empty Mat from this
            // block.
            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "Медианный фильтр вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            // Runs only on failure; the bare throw keeps the original exception and stack trace.
            output.Dispose();
            throw;
        }
    }

    private static void ValidateKernelSize(
        int kernelSize)
    {
        if (kernelSize < MinimumKernelSize ||
            kernelSize > MaximumKernelSize)
        {
            throw new ArgumentOutOfRangeException(
                nameof(kernelSize),
                kernelSize,
                $"Размер ядра должен быть от {MinimumKernelSize} " +
                $"до {MaximumKernelSize}.");
        }

        if (kernelSize % 2 == 0)
        {
            throw new ArgumentException(
                "Размер ядра медианного фильтра " +
                "должен быть нечётным.",
                nameof(kernelSize));
        }
    }

    private static void ValidateImageSize(
        Mat input,
        int kernelSize)
    {
        // Either side being too small is enough to throw; a kernel equal to a side, such as 5 on a
        // 5 × 5 image, is allowed.
        if (input.Width < kernelSize ||
            input.Height < kernelSize)
        {
            throw new ArgumentException(
                $"Размер ядра {kernelSize} × {kernelSize} превышает " +
                $"размер изображения {input.Width} × {input.Height}.");
        }
    }
}
