/*
 * Runs a skeletonization block: it turns the input into a binary mask, thins it with the ZhangSuen
 * or GuoHall algorithm chosen in the block, and returns the normalized skeleton as a new Mat.
 */
using OpenCvSharp;
using OpenCvSharp.XImgProc;

namespace OpenCVStudio_v0;

public sealed partial class ThinningExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypeNames.Skeletonize;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var opencvBinary = EnsureOpencvBinaryMask(input);

        try
        {
            using var skeleton = new Mat();

            CvXImgProc.Thinning(
                opencvBinary,
                skeleton,
                GetThinningType(block));

            EnsureOpencvBinaryMask(skeleton);

            return NormalizeToCvThreshExit(skeleton);
        }
        finally
        {
            // EnsureOpencvBinaryMask may return the input itself. Only a separately created mask
            // is disposed here, because the input belongs to the caller.
            if (!ReferenceEquals(opencvBinary, input))
                opencvBinary.Dispose();
        }
    }

    private static ThinningTypes GetThinningType(ProjectBlock block)
    {
        // A missing property falls back to ZhangSuen, the same default as ThinningBlockProperties.
        // Any other enum value throws rather than picking an algorithm silently.
        var algorithm = PropertyReader.GetNullableBlockProperty<ThinningAlgorithmMode>(
            block,
            nameof(ThinningBlockProperties.Algorithm)) ?? ThinningAlgorithmMode.ZhangSuen;

        return algorithm switch
        {
            ThinningAlgorithmMode.ZhangSuen => ThinningTypes.ZHANGSUEN,

            ThinningAlgorithmMode.GuoHall => ThinningTypes.GUOHALL,

            _ => throw new InvalidOperationException(
                $"Неподдерживаемый алгоритм скелетизации: {algorithm}.")
        };
    }
}
