using System.ComponentModel;
using OpenCvSharp;
using static OpenCvSharp.Cv2;

namespace OpenCVStudio_v0;

public sealed class DemosaicingBlockProperties
{
    [Category("Bayer")]
    [DisplayName("Шаблон")]
    [Description(
        "Расположение цветных пикселей Bayer.")]
    public DemosaicingPattern Pattern { get; set; } =
        DemosaicingPattern.BayerBggr;

    [Category("Bayer")]
    [DisplayName("Алгоритм")]
    [Description(
        "Метод восстановления отсутствующих цветовых компонентов.")]
    public DemosaicingAlgorithm Algorithm { get; set; } =
        DemosaicingAlgorithm.VariableNumberOfGradients;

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
/// Rebuilds BGR colour from a single-channel Bayer mosaic. The output has the same size and three
/// channels.
/// </summary>
public sealed class DemosaicingExecutor : IImageBlockExecutor
{
    public string BlockType => DemosaicingBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        DemosaicingPattern pattern =
            DemosaicingPattern.BayerBggr;

        DemosaicingAlgorithm algorithm =
            DemosaicingAlgorithm
                .VariableNumberOfGradients;

        // Names that don't match an enum member fall back to BGGR and variable number of
        // gradients.
        if (Enum.TryParse(
                block.Parameters.GetValueOrDefault(
                    "Pattern",
                    DemosaicingPattern.BayerBggr.ToString()),
                out DemosaicingPattern parsedPattern))
        {
            pattern = parsedPattern;
        }

        if (Enum.TryParse(
                block.Parameters.GetValueOrDefault(
                    "Algorithm",
                    DemosaicingAlgorithm
                        .VariableNumberOfGradients.ToString()),
                out DemosaicingAlgorithm parsedAlgorithm))
        {
            algorithm = parsedAlgorithm;
        }

        // A Bayer mosaic holds one sample per pixel, so only single-channel input is accepted.
        if (input.Channels() != 1)
        {
            throw new InvalidOperationException(
                "Восстановление цвета использует входное " +
                "одноканальное изображение Bayer.");
        }

        // Every pattern and algorithm pair maps to its own OpenCV code. A new member in either
        // enum needs a row here, or it throws NotSupportedException.
        ColorConversionCodes code =
            (pattern, algorithm) switch
            {
                (
                    DemosaicingPattern.BayerBggr,
                    DemosaicingAlgorithm.Bilinear
                ) => ColorConversionCodes.BayerBG2BGR,

                (
                    DemosaicingPattern.BayerGbrg,
                    DemosaicingAlgorithm.Bilinear
                ) => ColorConversionCodes.BayerGB2BGR,

                (
                    DemosaicingPattern.BayerGrbg,
                    DemosaicingAlgorithm.Bilinear
                ) => ColorConversionCodes.BayerGR2BGR,

                (
                    DemosaicingPattern.BayerRggb,
                    DemosaicingAlgorithm.Bilinear
                ) => ColorConversionCodes.BayerRG2BGR,

                (
                    DemosaicingPattern.BayerBggr,
                    DemosaicingAlgorithm.VariableNumberOfGradients
                ) => ColorConversionCodes.BayerBG2BGR_VNG,

                (
                    DemosaicingPattern.BayerGbrg,
                    DemosaicingAlgorithm.VariableNumberOfGradients
                ) => ColorConversionCodes.BayerGB2BGR_VNG,

                (
                    DemosaicingPattern.BayerGrbg,
                    DemosaicingAlgorithm.VariableNumberOfGradients
                ) => ColorConversionCodes.BayerGR2BGR_VNG,

                (
                    DemosaicingPattern.BayerRggb,
                    DemosaicingAlgorithm.VariableNumberOfGradients
                ) => ColorConversionCodes.BayerRG2BGR_VNG,

                (
                    DemosaicingPattern.BayerBggr,
                    DemosaicingAlgorithm.EdgeAwareBilinear
                ) => ColorConversionCodes.BayerBG2BGR_EA,

                (
                    DemosaicingPattern.BayerGbrg,
                    DemosaicingAlgorithm.EdgeAwareBilinear
                ) => ColorConversionCodes.BayerGB2BGR_EA,

                (
                    DemosaicingPattern.BayerGrbg,
                    DemosaicingAlgorithm.EdgeAwareBilinear
                ) => ColorConversionCodes.BayerGR2BGR_EA,

                (
                    DemosaicingPattern.BayerRggb,
                    DemosaicingAlgorithm.EdgeAwareBilinear
                ) => ColorConversionCodes.BayerRG2BGR_EA,

                _ => throw new NotSupportedException(
                    $"Неподдерживаемая комбинация: " +
                    $"{pattern}, {algorithm}.")
            };

        Mat output = new();

        CvtColor(input, output, code);

        return output;
    }
}
