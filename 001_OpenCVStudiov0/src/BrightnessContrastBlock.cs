using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class BrightnessContrastBlockProperties
{
    [Category("Коррекция")]
    [DisplayName("Контраст")]
    [Description("Коэффициент контраста. 1,0 — без изменения; меньше 1 — снижение; больше 1 — увеличение.")]
    public double Contrast { get; set; } = 1.0;

    [Category("Коррекция")]
    [DisplayName("Яркость")]
    [Description("Смещение яркости. Положительное значение осветляет изображение, отрицательное затемняет.")]
    public double Brightness { get; set; } = 0.0;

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
/// Applies output = input × Contrast + Brightness and saturates the result into 8 bits. The values
/// are read from the block's string parameters, not from the properties class.
/// </summary>
public sealed class BrightnessContrastExecutor : IImageBlockExecutor
{
    public string BlockType => BrightnessContrastBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        double contrast = 1.0;
        double brightness = 0.0;

        // Commas are turned into dots and the text is parsed with the invariant culture, so "1,5"
        // and "1.5" both give 1.5. Text that can't be parsed keeps the default.
        if (double.TryParse(
                block.Parameters
                .GetValueOrDefault("Contrast", "1")
                .Replace(',', '.'),
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out double parsedContrast))
        {
            contrast = parsedContrast;
        }

        if (double.TryParse(
                block.Parameters
                .GetValueOrDefault("Brightness", "0")
                .Replace(',', '.'),
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out double parsedBrightness))
        {
            brightness = parsedBrightness;
        }

        Mat output = new();

        // ConvertTo saturates the result. With contrast 1.5 and brightness 20, a pixel of 200
        // gives 320, which is stored as 255. The output is CV_8U whatever the input depth.
        input.ConvertTo(
            output,
            MatType.CV_8U,
            contrast,
            brightness);

        return output;
    }
}
