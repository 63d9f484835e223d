using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Executes the reusable Brightness or Contrast adjustment block.
/// Applies output = input × Contrast + Brightness and saturates the result in the input's type. The values
/// are read from the block's string parameters, not from the properties class.
/// </summary>
/// <remarks>
/// The block applies <c>dst = input * Contrast + Brightness</c> with saturation.
/// With its default parameters Contrast = 1.0 and Brightness = 0, the result is
/// an exact clone of the input image.
/// </remarks>
public sealed partial class BrightnessContrastExecutor : IImageBlockExecutor
{
    /// <inheritdoc />
    public string BlockType => "BrightnessContrast";

    /// <inheritdoc />
    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок яркости и контраста передано пустое изображение.",
                nameof(input));
        }

        double contrast = projectManager.GetBlockParameter(
            block.Id,
            "Contrast",
            1.0);

        double brightness = projectManager.GetBlockParameter(
            block.Id,
            "Brightness",
            0.0);

        // Stored parameters are checked again here because the project can hold values that never
        // passed through the property setters.
        ValidateParameters(contrast, brightness);

        Mat output = new();

        try
        {
            // Keeping the input type means byte images saturate; with contrast 2 and brightness
            // 10, a pixel of 200 gives 410, stored as 255.
            input.ConvertTo(output, input.Type(), contrast, brightness);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "Блок яркости и контраста вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Validates brightness/contrast parameters before OpenCV execution.
    /// </summary>
    /// <param name="contrast">Contrast multiplier.</param>
    /// <param name="brightness">Brightness offset.</param>
    private static void ValidateParameters(
        double contrast,
        double brightness)
    {
        // These bounds repeat the ones in the property wrapper; changing one side alone lets saved
        // projects fail at run time.
        if (double.IsNaN(contrast) || double.IsInfinity(contrast) ||
            contrast < 0.0 || contrast > 10.0)
        {
            throw new ArgumentException(
                "Контраст должен находиться в диапазоне от 0 до 10.");
        }

        if (double.IsNaN(brightness) || double.IsInfinity(brightness) ||
            brightness < -255.0 || brightness > 255.0)
        {
            throw new ArgumentException(
                "Яркость должна находиться в диапазоне от -255 до 255.");
        }
    }
}
