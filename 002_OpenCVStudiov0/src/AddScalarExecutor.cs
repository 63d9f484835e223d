/*
 * Adds one constant to every channel of every pixel via Cv2.Add and returns the sum as a new Mat
 * owned by the caller. The constant comes from the block's "Value" parameter, which defaults to 0
 * and must be finite. The result Mat is disposed here only if a step after its allocation throws.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AddScalarExecutor : IImageBlockExecutor
{
    public string BlockType => "AddScalar";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input, nameof(input));
        ArgumentNullException.ThrowIfNull(block, nameof(block));
        ArgumentNullException.ThrowIfNull(projectManager, nameof(projectManager));

        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок AddScalar передано пустое изображение.",
                nameof(input));
        }

        double value = projectManager.GetBlockParameter(
            block.Id,
            "Value",
            0.0);

        // The stored value is not clamped here. Only NaN and infinity are refused, so any finite
        // number reaches Cv2.Add.
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: значение должно быть числом.");
        }

        Mat result = new Mat();

        try
        {
            // For integer images Cv2.Add saturates: on an 8-bit image, 200 + 100 gives 255.
            Cv2.Add(
                input,
                Scalar.All(value),
                result);

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }
}
