/*
 * Applies the ConvertScaleAbs block to one image. It rejects an empty input, reads Alpha and Beta
 * for the block, validates them, and returns a new Mat produced by Cv2.ConvertScaleAbs. The
 * returned Mat belongs to the caller. If anything fails after it is created, it is disposed before
 * the exception propagates.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Scales pixel values, takes the absolute value and saturates to 8 bits. For example, pixel 100
/// with Alpha 2 and Beta -300 gives |-100| = 100.
/// Computes |Alpha × pixel + Beta| and saturates it to 8 bits. With alpha 2 and beta −300, a pixel
/// of 100 gives |−100| = 100, and a pixel of 0 gives 300, stored as 255.
/// </summary>
public sealed partial class ConvertScaleAbsExecutor : IImageBlockExecutor
{
    public string BlockType => "ConvertScaleAbs";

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
                "В блок масштабирования яркости передано пустое изображение.",
                nameof(input));
        }

        double alpha = projectManager.GetBlockParameter(
            block.Id,
            "Alpha",
            1.0);

        double beta = projectManager.GetBlockParameter(
            block.Id,
            "Beta",
            0.0);

        // Values come straight from the project, so they are checked here even though the property
        // grid clamps them; the grid's upper limits are not enforced at this point.
        ValidateParameters(alpha, beta, block);

        var result = new Mat();

        try
        {
            Cv2.ConvertScaleAbs(
                input,
                result,
                alpha,
                beta);

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    "Блок «" + block.Name +
                    "» вернул пустое изображение.");
            }

            return result;
        }
        catch
        {
            // Releases the native buffer when ConvertScaleAbs or the empty-result check throws,
            // then rethrows the original exception unchanged.
            result.Dispose();
            throw;
        }
    }

    private static void ValidateParameters(
        double alpha,
        double beta,
        ProjectBlock block)
    {
        if (double.IsNaN(alpha) || double.IsInfinity(alpha))
        {
            throw new InvalidOperationException(
                "Блок «" + block.Name +
                "»: коэффициент Alpha должен быть конечным числом.");
        }

        if (double.IsNaN(beta) || double.IsInfinity(beta))
        {
            throw new InvalidOperationException(
                "Блок «" + block.Name +
                "»: смещение Beta должен быть конечным числом.");
        }

        // Zero is allowed; with Alpha 0 every pixel becomes the saturated |Beta|, so Beta -40
        // gives 40 everywhere.
        if (alpha < 0.0)
        {
            throw new InvalidOperationException(
                "Блок «" + block.Name +
                "»: коэффициент Alpha не может быть отрицательным.");
        }
    }
}
