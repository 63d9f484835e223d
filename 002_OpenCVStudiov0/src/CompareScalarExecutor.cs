/*
 * Turns an image into a comparison mask: the block's Operation and Value parameters are read from
 * the project manager, the operation is mapped to an OpenCV comparison code, and Cv2.Compare
 * writes the result into a new Mat that is returned to the caller.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Image block that turns the input into a mask by comparing every pixel with one scalar threshold.
/// Compares every pixel with a fixed value. Each compared element becomes 255 where the comparison
/// holds and 0 where it doesn't.
/// </summary>
public sealed partial class CompareScalarExecutor : IImageBlockExecutor
{
    public string BlockType => "CompareScalar";

    public OpenCvSharp.Mat Execute(
        OpenCvSharp.Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
        {
            throw new ArgumentNullException(nameof(input));
        }

        if (block == null)
        {
            throw new ArgumentNullException(nameof(block));
        }

        if (projectManager == null)
        {
            throw new ArgumentNullException(nameof(projectManager));
        }

        // An empty Mat is rejected before any parameter is read, so the comparison never runs on
        // an image with no pixels.
        if (input.Empty())
        {
            throw new InvalidOperationException(
                "CompareScalar: входное изображение пустое.");
        }

        CompareOperation operation =
            projectManager.GetBlockParameter(
                block.Id,
                "Operation",
                CompareOperation.Greater);

        double compareValue =
            projectManager.GetBlockParameter(
                block.Id,
                "Value",
                128.0);

        // Any operation value outside the six named cases falls back to GT, the same code as the
        // default Greater.
        OpenCvSharp.CmpTypes compareType = operation switch
        {
            CompareOperation.Less =>
                OpenCvSharp.CmpTypes.LT,

            CompareOperation.LessEqual =>
                OpenCvSharp.CmpTypes.LE,

            CompareOperation.Equal =>
                OpenCvSharp.CmpTypes.EQ,

            CompareOperation.Greater =>
                OpenCvSharp.CmpTypes.GT,

            CompareOperation.GreaterEqual =>
                OpenCvSharp.CmpTypes.GE,

            CompareOperation.NotEqual =>
                OpenCvSharp.CmpTypes.NE,

            _ =>
                OpenCvSharp.CmpTypes.GT
        };

        // The mask is a fresh Mat that nothing here keeps a reference to, so the caller that
        // receives it owns it.
        var mask = new OpenCvSharp.Mat();

        OpenCvSharp.Cv2.Compare(
            input,
            new OpenCvSharp.Scalar(compareValue),
            mask,
            compareType);

        return mask;
    }
}
