/*
 * Subtracts one constant from every channel of every pixel and returns the result as a new Mat.
 * The constant comes from the block's "Value" parameter, with 0.0 as the default, and is read on
 * each call. NaN and infinity are rejected before any Mat is allocated, and the output Mat is
 * disposed if anything fails after it is created.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class SubtractScalarExecutor : IImageBlockExecutor
{
    public string BlockType => "SubtractScalar";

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
                "В блок SubtractScalar передано пустое изображение.",
                nameof(input));
        }

        double value = projectManager.GetBlockParameter(
            block.Id,
            "Value",
            0.0);

        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: значение должно быть числом.");
        }

        Mat output = new Mat();

        try
        {
            // Scalar.All applies the value to each channel. For 8-bit images the result saturates:
            // pixel 10 minus 20 gives 0, and pixel 250 minus -20 gives 255.
            Cv2.Subtract(
                input,
                Scalar.All(value),
                output);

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
