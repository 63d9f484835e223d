using System.ComponentModel;
using System.Globalization;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class ConvertScaleAbsBlockProperties
{
    [Category("Параметры")]
    [DisplayName("Alpha")]
    [Description(
        "Коэффициент масштаба значений пикселей. " +
        "Значение 1,0 оставляет исходный масштаб.")]
    [DefaultValue(1.0)]
    public double Alpha { get; set; } = 1.0;

    [Category("Параметры")]
    [DisplayName("Beta")]
    [Description(
        "Смещение, добавляемое к значениям пикселей " +
        "после умножения на Alpha.")]
    [DefaultValue(0.0)]
    public double Beta { get; set; } = 0.0;

    [Category("Результат")]
    [DisplayName("Формула")]
    [ReadOnly(true)]
    public string Formula => "|Alpha × пиксель + Beta|";

    [Category("Результат")]
    [DisplayName("Глубина")]
    [ReadOnly(true)]
    public string ResultDepth => "8-битное изображение";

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
/// Computes |Alpha × pixel + Beta| and saturates it to 8 bits. With alpha 2 and beta −300, a pixel
/// of 100 gives |−100| = 100, and a pixel of 0 gives 300, stored as 255.
/// </summary>
public sealed class ConvertScaleAbsExecutor : IImageBlockExecutor
{
    public string BlockType => ConvertScaleAbsBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        double alpha = 1.0;
        double beta = 0.0;

        // Commas become dots before an invariant-culture parse. Text that can't be parsed keeps
        // the default.
        if (double.TryParse(
                block.Parameters
                    .GetValueOrDefault("Alpha", "1")
                    .Replace(',', '.'),
                NumberStyles.Float,
                CultureInfo.InvariantCulture,
                out double parsedAlpha))
        {
            alpha = parsedAlpha;
        }

        if (double.TryParse(
                block.Parameters
                    .GetValueOrDefault("Beta", "0")
                    .Replace(',', '.'),
                NumberStyles.Float,
                CultureInfo.InvariantCulture,
                out double parsedBeta))
        {
            beta = parsedBeta;
        }

        // ConvertScaleAbs dst = |src * alpha + beta|
        Mat output = new();

        // Negative intermediate values are mirrored rather than clipped to 0, so signed gradients
        // keep their magnitude.
        Cv2.ConvertScaleAbs(
            input,
            output,
            alpha,
            beta);

        return output;
    }
}
