/*
 * Turns a single-channel Bayer image into colour or grey with Cv2.Demosaicing. Execute checks its
 * arguments and the channel count, then reads the pattern and algorithm stored for the block. It
 * picks the matching OpenCV code from a fixed table and returns a new Mat owned by the caller. The
 * output is disposed if OpenCV throws.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Исполняет блок демозаики через Cv2.Demosaicing.
/// Rebuilds BGR colour from a single-channel Bayer mosaic. The output has the same size and three
/// channels, or one with the Gray algorithm.
/// </summary>
public sealed partial class DemosaicingExecutor : IImageBlockExecutor
{
    public string BlockType => "Demosaicing";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
            throw new ArgumentException("Передано пустое изображение.", nameof(input));

        // Only the channel count is checked here, after the empty check; other input limits are
        // left to OpenCV.
        if (input.Channels() != 1)
        {
            throw new InvalidOperationException(
                "Demosaicing требует одноканальное Bayer изображение.");
        }

        // These defaults match the property class, so a block with no stored choice uses RGGB with
        // edge-aware reconstruction.
        DemosaicingPattern pattern =
            projectManager.GetBlockParameter(
                block.Id,
                "Pattern",
                DemosaicingPattern.RGGB);

        DemosaicingAlgorithm algorithm =
            projectManager.GetBlockParameter(
                block.Id,
                "Algorithm",
                DemosaicingAlgorithm.EdgeAware);

        ColorConversionCodes code =
            GetConversionCode(pattern, algorithm);

        Mat output = new();

        // The catch frees the output's native buffer when OpenCV throws, then rethrows the
        // original exception.
        try
        {
            Cv2.Demosaicing(input, output, code);

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// The table pairs each pattern with OpenCV's differently named Bayer code: RGGB with BG, BGGR
    /// with RG, GRBG with GB and GBRG with GR. The same pairing holds for every algorithm.
    /// </summary>
    private static ColorConversionCodes GetConversionCode(
        DemosaicingPattern pattern,
        DemosaicingAlgorithm algorithm)
    {
        // A tuple pattern over both values: 4 patterns × 4 algorithms give 16 explicit arms. Any
        // combination not listed, such as an enum value outside the declared names, falls to
        // BayerBG2BGR, which is the RGGB bilinear result.
        return (pattern, algorithm) switch
        {
            (DemosaicingPattern.RGGB, DemosaicingAlgorithm.Bilinear) =>
                ColorConversionCodes.BayerBG2BGR,

            (DemosaicingPattern.BGGR, DemosaicingAlgorithm.Bilinear) =>
                ColorConversionCodes.BayerRG2BGR,

            (DemosaicingPattern.GRBG, DemosaicingAlgorithm.Bilinear) =>
                ColorConversionCodes.BayerGB2BGR,

            (DemosaicingPattern.GBRG, DemosaicingAlgorithm.Bilinear) =>
                ColorConversionCodes.BayerGR2BGR,

            (DemosaicingPattern.RGGB, DemosaicingAlgorithm.VNG) =>
                ColorConversionCodes.BayerBG2BGR_VNG,

            (DemosaicingPattern.BGGR, DemosaicingAlgorithm.VNG) =>
                ColorConversionCodes.BayerRG2BGR_VNG,

            (DemosaicingPattern.GRBG, DemosaicingAlgorithm.VNG) =>
                ColorConversionCodes.BayerGB2BGR_VNG,

            (DemosaicingPattern.GBRG, DemosaicingAlgorithm.VNG) =>
                ColorConversionCodes.BayerGR2BGR_VNG,

            (DemosaicingPattern.RGGB, DemosaicingAlgorithm.EdgeAware) =>
                ColorConversionCodes.BayerBG2BGR_EA,

            (DemosaicingPattern.BGGR, DemosaicingAlgorithm.EdgeAware) =>
                ColorConversionCodes.BayerRG2BGR_EA,

            (DemosaicingPattern.GRBG, DemosaicingAlgorithm.EdgeAware) =>
                ColorConversionCodes.BayerGB2BGR_EA,

            (DemosaicingPattern.GBRG, DemosaicingAlgorithm.EdgeAware) =>
                ColorConversionCodes.BayerGR2BGR_EA,

            (DemosaicingPattern.RGGB, DemosaicingAlgorithm.Gray) =>
                ColorConversionCodes.BayerBG2GRAY,

            (DemosaicingPattern.BGGR, DemosaicingAlgorithm.Gray) =>
                ColorConversionCodes.BayerRG2GRAY,

            (DemosaicingPattern.GRBG, DemosaicingAlgorithm.Gray) =>
                ColorConversionCodes.BayerGB2GRAY,

            (DemosaicingPattern.GBRG, DemosaicingAlgorithm.Gray) =>
                ColorConversionCodes.BayerGR2GRAY,

            _ => ColorConversionCodes.BayerBG2BGR,
        };
    }
}
