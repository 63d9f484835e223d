/*
 * Multiplies every pixel of an image by one scale factor read from the block's parameters and
 * returns the product as a new Mat owned by the caller. If a step fails, the new Mat is released
 * and the exception is rethrown.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class MultiplyScalarExecutor :
    IImageBlockExecutor
{
    public string BlockType => "MultiplyScalar";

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
                "В блок MultiplyScalar передано пустое изображение.",
                nameof(input));
        }

        // Only NaN and infinity are rejected here; the 0..10 clamp lives in the property setter,
        // so any other finite value stored in the project is used as read.
        var scale = projectManager.GetBlockParameter(
            block.Id,
            "Scale",
            1.0);

        if (double.IsNaN(scale) || double.IsInfinity(scale))
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: коэффициент должен быть числом.");
        }

        var output = new Mat();

        try
        {
            // Scalar.All repeats the factor in every channel: for an 8-bit pixel, 100 with scale
            // 0.5 gives 50, and 150 with scale 2 saturates at 255.
            var multiplier = Scalar.All(scale);

            Cv2.Multiply(input, multiplier, output);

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
