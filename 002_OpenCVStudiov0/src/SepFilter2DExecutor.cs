/*
 * Applies a 3×3 filter built as the outer product of one 3-tap kernel with itself. Execute reads
 * the kernel choice and CreateKernel turns it into a 3×1 float column. OpenCV's SepFilter2D then
 * runs it along rows and then columns.
 */
namespace OpenCVStudio_v0;

using System;
using OpenCvSharp;

/// <summary>
/// Выполняет разделяемый линейный фильтр изображения.
/// </summary>
public sealed class SepFilter2DExecutor : IImageBlockExecutor
{
    public string BlockType => "SepFilter2D";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        if (input.Empty())
        {
            throw new InvalidOperationException(
                "SepFilter2D: изображение пустое.");
        }

        SepFilterKernel kernelType = projectManager.GetBlockParameter(
            block.Id,
            "Kernel",
            SepFilterKernel.Identity);

        using Mat kernelX = CreateKernel(kernelType);
        using Mat kernelY = CreateKernel(kernelType);

        Mat output = new();

        // ddepth −1 keeps the input depth, so on 8-bit images the negative responses of the Edge
        // kernel saturate to 0. Blur gives every 3×3 weight 1/9; Gaussian gives 0.25 at the center
        // and 0.0625 at the corners.
        Cv2.SepFilter2D(
            input,
            output,
            ddepth: -1,
            kernelX: kernelX,
            kernelY: kernelY);

        return output;
    }

    /// <summary>
    /// Создает простое разделяемое ядро.
    /// </summary>
    private static Mat CreateKernel(SepFilterKernel type)
    {
        Mat kernel = new(3, 1, MatType.CV_32FC1);

        // Identity and any unlisted value get [0, 1, 0], which leaves the image unchanged.
        float[] values = type switch
        {
            SepFilterKernel.Blur =>
                new[] { 1.0f / 3, 1.0f / 3, 1.0f / 3 },

            SepFilterKernel.Gaussian =>
                new[] { 0.25f, 0.50f, 0.25f },

            SepFilterKernel.Edge =>
                new[] { -1.0f, 0.0f, 1.0f },

            _ =>
                new[] { 0.0f, 1.0f, 0.0f }
        };

        for (int index = 0; index < 3; index++)
        {
            kernel.Set(index, 0, values[index]);
        }

        return kernel;
    }
}
