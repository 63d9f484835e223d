using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Возводит значения пикселей входного изображения в заданную степень.
/// Raises every pixel to Power with Cv2.Pow, and the output keeps the input type.
/// </summary>
public sealed partial class PowExecutor : IImageBlockExecutor
{
    public string BlockType => "Pow";

    /// <summary>
    /// The returned Mat is owned by the caller; on any failure it is disposed here so native memory
    /// is not leaked.
    /// </summary>
    public Mat Execute(Mat input,
                       ProjectBlock block,
                       ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок Pow передано пустое изображение.",
                nameof(input));
        }

        // A missing, blank or unparsable "Power" parameter yields 1.0, so the block then returns
        // pixel values unchanged.
        double power = projectManager.GetBlockParameter(
            block.Id,
            "Power",
            1.0);

        // NaN or infinity can only come from a hand-edited or corrupted project file, since the
        // property grid clamps input to a finite range.
        if (double.IsNaN(power) || double.IsInfinity(power))
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: степень должна быть числом.");
        }

        Mat result = new();

        try
        {
            // A fractional power needs a floating-point image; the result goes back to the input's type.
            using Mat floatImage = new();
            input.ConvertTo(floatImage, MatType.CV_32F);
            Cv2.Pow(floatImage, power, floatImage);
            floatImage.ConvertTo(result, input.Type());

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
