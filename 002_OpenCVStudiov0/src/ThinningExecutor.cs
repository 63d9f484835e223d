/*
 * Reduces a single-channel 8-bit mask to one-pixel-wide lines with CvXImgProc.Thinning. Execute
 * rejects empty input and any type other than CV_8UC1, reads the "Algorithm" parameter and maps it
 * to OpenCV's ThinningTypes. Only then does it allocate the output Mat, which it disposes if
 * thinning fails or yields an empty image.
 */
using OpenCvSharp;
using OpenCvSharp.XImgProc;

namespace OpenCVStudio_v0;

/// <summary>
/// Выполняет блок Thinning.
/// CvXImgProc.Thinning строит однопиксельный скелет бинарной маски.
/// Вход должен быть одноканальным CV_8UC1.
/// </summary>
public sealed class ThinningExecutor : IImageBlockExecutor
{
    public string BlockType => "Thinning";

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
                "В блок Thinning передано пустое изображение.",
                nameof(input));
        }

        // A three-channel or 16-bit image, for example, fails here with a block-specific message
        // rather than inside OpenCV.
        ValidateInput(input, block);

        ThinningAlgorithmMode algorithm = projectManager.GetBlockParameter(
            block.Id,
            "Algorithm",
            ThinningAlgorithmMode.ZhangSuen);

        // The mapping runs before output is allocated, so an unknown mode throws with no Mat to
        // clean up.
        ThinningTypes type = ConvertAlgorithm(algorithm);

        Mat output = new Mat();

        try
        {
            CvXImgProc.Thinning(input, output, type);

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

    private static void ValidateInput(Mat input, ProjectBlock block)
    {
        if (input.Type() != MatType.CV_8UC1)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: скелетизация поддерживает только одноканальную бинарную маску CV_8UC1.");
        }
    }

    private static ThinningTypes ConvertAlgorithm(ThinningAlgorithmMode algorithm)
    {
        return algorithm switch
        {
            ThinningAlgorithmMode.ZhangSuen =>
                ThinningTypes.ZHANGSUEN,

            ThinningAlgorithmMode.GuoHall =>
                ThinningTypes.GUOHALL,

            _ => throw new ArgumentOutOfRangeException(
                nameof(algorithm),
                algorithm,
                "Неизвестный алгоритм скелетизации.")
        };
    }
}
