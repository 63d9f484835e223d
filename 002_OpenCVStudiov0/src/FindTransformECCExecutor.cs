/*
 * Estimates the geometric transform that aligns the pipeline's second image to its first, using
 * OpenCV's ECC method. Both images are turned into grayscale copies, and Cv2.FindTransformECC
 * refines in place a starting identity matrix sized for the motion type. ExtractTransform then
 * reads shift, rotation angle and scale from the matrix, and the context receives these with the
 * matrix and correlation score. Iteration count, tolerance, motion type and whether to write
 * ResultText come from the block's settings.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed class FindTransformECCExecutor : IPipelineBlockExecutor
{
    public string BlockType => "FindTransformECC";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (!context.HasImage || !context.HasSecondImage)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» требует два изображения.");
        }

        // Copies are made even for one-channel input, so disposing them never affects the
        // context's images.
        using var source = ConvertToGray(context.Image);
        using var target = ConvertToGray(context.SecondImage);

        var motionType = projectManager.GetBlockParameter(
            block.Id,
            "MotionType",
            MotionTypes.Affine);

        var iterations = projectManager.GetBlockParameter(block.Id, "Iterations", 500);
        var epsilon = projectManager.GetBlockParameter(block.Id, "Epsilon", 1e-6d);

        using var warpMatrix = CreateWarpMatrix(motionType);

        // Iteration stops at the step count or when the change drops below epsilon, whichever
        // comes first; the defaults are 500 steps and 1e-6.
        var criteria = new TermCriteria(
            CriteriaTypes.Count | CriteriaTypes.Eps,
            iterations,
            epsilon);

        // The first image is the template and the second is the input. ecc is the final
        // correlation coefficient, and warpMatrix now holds the refined estimate.
        var ecc = Cv2.FindTransformECC(
            templateImage: source,
            inputImage: target,
            warpMatrix: warpMatrix,
            motionType: motionType,
            criteria: criteria,
            inputMask: null,
            gaussFiltSize: 5);

        ExtractTransform(
            warpMatrix,
            out var shiftX,
            out var shiftY,
            out var angle,
            out var scale);

        // The matrix is cloned because its using declaration disposes warpMatrix when Execute
        // returns.
        context.TransformMatrix = new TransformMatrixData(
            warpMatrix.Clone(),
            ecc,
            shiftX,
            shiftY,
            angle,
            scale);

        if (projectManager.GetBlockParameter(block.Id, "ShowResult", true))
        {
            context.ResultText =
                $"ECC={ecc:F4}; X={shiftX:F2}; Y={shiftY:F2}; Angle={angle:F2}; Scale={scale:F4}";
        }
    }

    private static Mat CreateWarpMatrix(MotionTypes motionType)
    {
        // Homography needs a 3 by 3 matrix and the other motion types a 2 by 3 one. Identity means
        // the search starts from no motion, and CV_32F matches the At<float> reads in
        // ExtractTransform.
        return motionType == MotionTypes.Homography
            ? Mat.Eye(3, 3, MatType.CV_32F)
            : Mat.Eye(2, 3, MatType.CV_32F);
    }

    private static Mat ConvertToGray(Mat source)
    {
        var result = new Mat();

        // Multi-channel input is treated as BGR when converted.
        if (source.Channels() == 1)
        {
            source.CopyTo(result);
        }
        else
        {
            Cv2.CvtColor(
                source,
                result,
                ColorConversionCodes.BGR2GRAY);
        }

        return result;
    }

    private static void ExtractTransform(
        Mat matrix,
        out double shiftX,
        out double shiftY,
        out double angle,
        out double scale)
    {
        // Translation sits in the third column, and the first column gives scale and angle. For
        // example, a = 0, b = 2 yields scale 2 and angle 90 degrees, while pure translation leaves
        // a = 1, b = 0, giving scale 1 and angle 0.
        shiftX = matrix.At<float>(0, 2);
        shiftY = matrix.At<float>(1, 2);

        double a = matrix.At<float>(0, 0);
        double b = matrix.At<float>(1, 0);

        scale = Math.Sqrt(a * a + b * b);
        angle = Math.Atan2(b, a) * 180d / Math.PI;
    }
}
