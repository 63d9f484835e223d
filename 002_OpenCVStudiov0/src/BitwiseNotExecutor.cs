/*
 * Inverts every bit of the input image and returns the result as a new Mat owned by the caller;
 * for an 8-bit pixel, 0 becomes 255 and 200 becomes 55. The block has no parameters, so the
 * project manager is only checked for null.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Выполняет BitwiseNot: c[i] = ~a[i].
/// Блок сохраняет тип элемента и число каналов входного изображения.
/// Размер итогового изображения равен размеру входного изображения.
/// </summary>
public sealed partial class BitwiseNotExecutor : IImageBlockExecutor
{
    public string BlockType => "BitwiseNot";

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
                "В блок BitwiseNot передано пустое изображение.",
                nameof(input));
        }

        var output = new Mat();

        try
        {
            Cv2.BitwiseNot(input, output);

            // An empty result is treated as a failure. The throw lands in the catch below, which
            // disposes the output before rethrowing.
            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }
}
