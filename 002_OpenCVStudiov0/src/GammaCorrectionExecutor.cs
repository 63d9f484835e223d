/*
 * Applies gamma correction to an 8-bit image through a 256-entry lookup table. Execute reads and
 * validates the gamma, rejects non-8-bit depths and builds the table with CreateLookupTable.
 * Cv2.LUT then maps each pixel value through the table. The table is disposed at the end of the
 * method, and the result Mat passes to the caller.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Выполняет гамма-коррекцию яркости изображения.
/// </summary>
public sealed class GammaCorrectionExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    public string BlockType => "GammaCorrection";

    /// <summary>
    /// Применяет гамма-коррекцию ко входному изображению с помощью LUT.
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
                "В блок гамма-коррекции передано пустое изображение.",
                nameof(input));

        double gamma = projectManager.GetBlockParameter(
            block.Id,
            "Gamma",
            1.0);

        ValidateGamma(gamma);

        // A 256-entry table can only index 8-bit values, so 16-bit or floating-point images are
        // refused here before any allocation.
        if (input.Depth() != MatType.CV_8U)
            throw new NotSupportedException(
                $"Гамма-коррекция через LUT поддерживает только 8-битные изображения. Текущий тип: {input.Type()}");

        using var lut = CreateLookupTable(gamma);

        var result = new Mat();

        try
        {
            Cv2.LUT(input, lut, result);

            if (result.Empty())
                throw new InvalidOperationException(
                    "Гамма-коррекция вернула пустое изображение.");

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

    private static Mat CreateLookupTable(double gamma)
    {
        var lut = new Mat(1, 256, MatType.CV_8UC1);
        // Raising to 1/gamma makes a gamma above one brighten: with gamma 2, input 64 gives
        // (64/255)^0.5 ≈ 0.501, times 255 ≈ 127.75, stored as 128.
        double inverseGamma = 1.0 / gamma;

        for (int value = 0; value < 256; value++)
        {
            double normalized = value / 255.0;

            double corrected = Math.Pow(
                normalized,
                inverseGamma);

            int rounded = (int)Math.Round(corrected * 255.0);

            // Keeps each entry within byte range before the cast.
            rounded = Math.Clamp(rounded, 0, 255);

            lut.Set(0, value, (byte)rounded);
        }

        return lut;
    }

    private static void ValidateGamma(double gamma)
    {
        if (double.IsNaN(gamma) || double.IsInfinity(gamma) || gamma < 0.01 || gamma > 10.0)
            throw new ArgumentException(
                "Гамма должна находиться в диапазоне от 0,01 до 10,0.");
    }
}
