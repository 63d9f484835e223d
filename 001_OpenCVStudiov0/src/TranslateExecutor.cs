/*
 * Shifts an image by whole pixels with an affine warp. The block's shift, canvas, interpolation
 * and border settings become a pure translation matrix and an output size. Cv2.WarpAffine then
 * writes a new Mat, which is returned.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class TranslateExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypeNames.Translate;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        // Each missing property falls back to the same default as TranslateBlockProperties, so a
        // block saved without a value behaves like a new one.
        var shiftX = PropertyReader.GetNullableBlockProperty<int>(
            block,
            nameof(TranslateBlockProperties.ShiftX)) ?? 20;

        var shiftY = PropertyReader.GetNullableBlockProperty<int>(
            block,
            nameof(TranslateBlockProperties.ShiftY)) ?? 0;

        var expandCanvas = PropertyReader.GetNullableBlockProperty<bool>(
            block,
            nameof(TranslateBlockProperties.ExpandCanvas)) ?? false;

        var interpolation = PropertyReader.GetNullableBlockProperty<ResizeInterpolation>(
            block,
            nameof(TranslateBlockProperties.Interpolation)) ?? ResizeInterpolation.Linear;

        var borderMode = PropertyReader.GetNullableBlockProperty<RotateBorderMode>(
            block,
            nameof(TranslateBlockProperties.BorderMode)) ?? RotateBorderMode.Constant;

        var borderValue = PropertyReader.GetNullableBlockProperty<double>(
            block,
            nameof(TranslateBlockProperties.BorderValue)) ?? 0;

        using var clone = input.Clone();

        // Example: a 100×80 input with expansion on and shiftX = -30 gives an output width of 100
        // + 30 = 130.
        var outputWidth = expandCanvas
            ? input.Width + Math.Abs(shiftX)
            : input.Width;

        var outputHeight = expandCanvas
            ? input.Height + Math.Abs(shiftY)
            : input.Height;

        var outputSize = new Size(
            outputWidth,
            outputHeight);

        // Starting from all zeros leaves the off-diagonal entries at zero, which keeps the matrix
        // a pure translation with no rotation or shear.
        using var transform = new Mat(2, 3, MatType.CV_64FC1, Scalar.All(0));

        transform.Set(0, 0, 1.0);
        // The offset goes in column 2; putting it in column 0 or 1 would skew or scale the image
        // instead of shifting it. On an expanded canvas a negative shift moves nothing, so the
        // image stays whole and the added margin is on the right or bottom.
        transform.Set(0, 2, (double)(expandCanvas ? Math.Max(shiftX, 0) : shiftX));
        transform.Set(1, 1, 1.0);
        // Example: an 80-row image with expansion on and shiftY = 15 goes into a 95-row output,
        // occupying rows 15 to 94.
        transform.Set(1, 2, (double)(expandCanvas ? Math.Max(shiftY, 0) : shiftY));

        // This Mat is not in a using statement because it is returned, so the caller must dispose
        // it.
        var result = new Mat();

        Cv2.WarpAffine(
            clone,
            result,
            transform,
            outputSize,
            ToInterpolationFlags(interpolation),
            ToBorderType(borderMode),
            Scalar.All(borderValue));

        return result;
    }

    /// <summary>
    /// Unknown values fall back to Linear instead of throwing.
    /// </summary>
    private static InterpolationFlags ToInterpolationFlags(ResizeInterpolation interpolation)
    {
        return interpolation switch
        {
            ResizeInterpolation.Nearest => InterpolationFlags.Nearest,
            ResizeInterpolation.Linear => InterpolationFlags.Linear,
            ResizeInterpolation.Cubic => InterpolationFlags.Cubic,
            ResizeInterpolation.Area => InterpolationFlags.Area,
            ResizeInterpolation.Lanczos4 => InterpolationFlags.Lanczos4,
            _ => InterpolationFlags.Linear
        };
    }

    /// <summary>
    /// Unknown values fall back to Constant, so the background value still applies.
    /// </summary>
    private static BorderTypes ToBorderType(RotateBorderMode borderMode)
    {
        return borderMode switch
        {
            RotateBorderMode.Constant => BorderTypes.Constant,
            RotateBorderMode.Replicate => BorderTypes.Replicate,
            RotateBorderMode.Reflect => BorderTypes.Reflect,
            RotateBorderMode.Reflect101 => BorderTypes.Reflect101,
            _ => BorderTypes.Constant
        };
    }
}
