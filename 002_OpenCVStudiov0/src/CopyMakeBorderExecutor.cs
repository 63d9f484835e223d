/*
 * Reads a block's border parameters from the project manager at run time, converts the stored fill
 * mode to an OpenCV border type and returns a new padded image. The input Mat is not written to,
 * and the caller owns the result.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Pads the image with a border. Each side width and the fill mode come from the block parameters.
/// Pads the image by the given number of pixels on each side. A 100×80 image with 25 on every side
/// becomes 150×130.
/// </summary>
public sealed partial class CopyMakeBorderExecutor
    : IImageBlockExecutor
{
    public string BlockType =>
        "CopyMakeBorder";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(
                nameof(input));

        // An empty image is rejected before any parameters are read.
        if (input.Empty())
            throw new InvalidOperationException(
                "CopyMakeBorder: изображение пустое.");

        // These defaults match the property class, so a block with no stored sizes is padded by 10
        // pixels per side.
        int top =
            projectManager.GetBlockParameter(
                block.Id,
                "Top",
                10);

        int bottom =
            projectManager.GetBlockParameter(
                block.Id,
                "Bottom",
                10);

        int left =
            projectManager.GetBlockParameter(
                block.Id,
                "Left",
                10);

        int right =
            projectManager.GetBlockParameter(
                block.Id,
                "Right",
                10);

        BorderTypeMode mode =
            projectManager.GetBlockParameter(
                block.Id,
                "BorderType",
                BorderTypeMode.Constant);

        int value =
            projectManager.GetBlockParameter(
                block.Id,
                "Value",
                0);

        // Constant, and any mode not listed, falls back to constant fill.
        BorderTypes borderType =
            mode switch
            {
                BorderTypeMode.Replicate =>
                    BorderTypes.Replicate,

                BorderTypeMode.Reflect =>
                    BorderTypes.Reflect,

                BorderTypeMode.Reflect101 =>
                    BorderTypes.Reflect101,

                BorderTypeMode.Wrap =>
                    BorderTypes.Wrap,

                _ =>
                    BorderTypes.Constant,
            };

        var output = new Mat();

        // The fill scalar only matters for constant fill. Scalar.All puts the same value in every
        // channel, so 128 gives mid-grey on a BGR image.
        Cv2.CopyMakeBorder(
            input,
            output,
            top,
            bottom,
            left,
            right,
            borderType,
            Scalar.All(value));

        return output;
    }
}
