/*
 * Warps the current image with the transform matrix stored in the context by an earlier step, then
 * replaces the context image with the warped result. A 2x3 matrix is applied as an affine warp,
 * and any other shape as a perspective warp. The output keeps the input size, and uncovered areas
 * are filled with white.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class AlignImageExecutor : IPipelineBlockExecutor
{
    public string BlockType => "AlignImage";

    public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);

        // Without a stored transform there is nothing to apply, so the block throws and names the
        // step that has to run first.
        if (context.TransformMatrix == null)
        {
            throw new InvalidOperationException(
                "Перед AlignImage должен выполняться FindTransformECC.");
        }

        Mat matrix = context.TransformMatrix.Matrix;
        var interpolation = projectManager.GetBlockParameter(block.Id, "Interpolation", InterpolationFlags.Linear);
        Mat aligned = new();

        // Fill for pixels that the warp maps from outside the source. On a single-channel image,
        // only the first component (255) takes effect.
        Scalar whiteBorder = new(255, 255, 255);

        // A 3x3 homography, or any other shape that is not 2x3, goes to WarpPerspective.
        if (matrix.Rows == 2 && matrix.Cols == 3)
        {
            Cv2.WarpAffine(
                context.Image,
                aligned,
                matrix,
                context.Image.Size(),
                interpolation,
                BorderTypes.Constant,
                whiteBorder);
        }
        else
        {
            Cv2.WarpPerspective(
                context.Image,
                aligned,
                matrix,
                context.Image.Size(),
                interpolation,
                BorderTypes.Constant,
                whiteBorder);
        }

        context.ReplaceImage(aligned);
        context.ResultText = "Изображение выровнено по ECC.";
    }
}
