using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class CannyBlockProperties
{
    [Category("Пороги")]
    [DisplayName("Нижний порог")]
    [Description("Слабые границы ниже этого значения отбрасываются.")]
    public double Threshold1 { get; set; } = 80.0;

    [Category("Пороги")]
    [DisplayName("Верхний порог")]
    [Description("Границы выше этого значения считаются надёжными.")]
    public double Threshold2 { get; set; } = 200.0;

    [Category("Алгоритм")]
    [DisplayName("Размер Sobel")]
    [Description("Допустимы значения 3, 5 или 7.")]
    public int ApertureSize { get; set; } = 3;

    [Category("Алгоритм")]
    [DisplayName("Точный градиент L2")]
    [Description("Использует более точный расчёт величины градиента.")]
    public bool L2Gradient { get; set; }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }
}

/// <summary>
/// Runs Canny edge detection on a single-channel image. The thresholds and aperture are checked
/// before any colour conversion.
/// </summary>
public sealed class CannyExecutor : IImageBlockExecutor
{
    public string BlockType => CannyBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        double threshold1 = 80.0;
        double threshold2 = 200.0;
        int apertureSize = 3;
        bool l2Gradient = false;

        // Either decimal separator is accepted: commas become dots before an invariant-culture
        // parse. Text that can't be parsed keeps the default.
        if (double.TryParse(
                block.Parameters
                .GetValueOrDefault("Threshold1", "80")
                .Replace(',', '.'),
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out double parsedThreshold1))
        {
            threshold1 = parsedThreshold1;
        }

        if (double.TryParse(
                block.Parameters
                .GetValueOrDefault("Threshold2", "200")
                .Replace(',', '.'),
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out double parsedThreshold2))
        {
            threshold2 = parsedThreshold2;
        }

        // Parsed with the current culture. A value that can't be parsed keeps 3, and the result is
        // still validated below.
        if (int.TryParse(
                block.Parameters.GetValueOrDefault("ApertureSize", "3"),
                out int parsedApertureSize))
        {
            apertureSize = parsedApertureSize;
        }

        // bool.TryParse accepts "True" and "False" in any letter case. Anything else leaves the L2
        // gradient off.
        if (bool.TryParse(
                block.Parameters.GetValueOrDefault("L2Gradient", "False"),
                out bool parsedL2Gradient))
        {
            l2Gradient = parsedL2Gradient;
        }

        if (threshold1 < 0)
        {
            throw new InvalidOperationException(
                $"Нижний порог не может быть отрицательным: {threshold1}.");
        }

        // Equal thresholds are allowed. Only an upper threshold below the lower one is rejected.
        if (threshold2 < threshold1)
        {
            throw new InvalidOperationException(
                $"Верхний порог не может быть меньше нижнего. " +
                $"Нижний порог: {threshold1}. Верхний порог: {threshold2}.");
        }

        // Canny accepts only these Sobel apertures. Checking here gives a readable message instead
        // of an OpenCV error.
        if (apertureSize != 3 &&
            apertureSize != 5 &&
            apertureSize != 7)
        {
            throw new InvalidOperationException(
                $"Неверный размер Sobel: {apertureSize}. " +
                $"Допустимые значения: 3, 5, 7.");
        }

        using Mat grayInput = input.Channels() == 1 ? input.Clone() : new Mat();

        // A one-channel input was cloned above, and a three-channel input is converted here. Only
        // these two channel counts fill grayInput.
        if (input.Channels() == 3)
        {
            Cv2.CvtColor(
                input,
                grayInput,
                ColorConversionCodes.BGR2GRAY);
        }

        // The caller owns the returned Mat. grayInput is disposed when the method returns.
        Mat output = new();

        Cv2.Canny(
            grayInput,
            output,
            threshold1,
            threshold2,
            apertureSize,
            l2Gradient);

        return output;
    }
}
