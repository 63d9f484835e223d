/*
 * Applies an OpenCV bilateral filter to one image, using the diameter, the two sigmas and the
 * border mode stored for the block. The returned Mat is new and belongs to the caller; the input
 * is not modified.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class BilateralFilterExecutor : IImageBlockExecutor
{
    public string BlockType => "BilateralFilter";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // An empty input is rejected before any parameter is read or any native memory is
        // allocated.
        if (input.Empty())
            throw new ArgumentException("Передано пустое изображение.", nameof(input));

        // Values entered through BilateralFilterBlockProperties are range-checked there. The
        // values read here are passed to OpenCV exactly as stored.
        var diameter = projectManager.GetBlockParameter(
            block.Id,
            "Diameter",
            9);

        var sigmaColor = projectManager.GetBlockParameter(
            block.Id,
            "SigmaColor",
            75.0);

        var sigmaSpace = projectManager.GetBlockParameter(
            block.Id,
            "SigmaSpace",
            75.0);

        var borderMode = projectManager.GetBlockParameter(
            block.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);

        var output = new Mat();

        // If the native call throws, the partly built output is disposed and the exception is
        // rethrown, so the Mat does not outlive the failure.
        try
        {
            Cv2.BilateralFilter(
                input,
                output,
                diameter,
                sigmaColor,
                sigmaSpace,
                ConvertBorderMode(borderMode));

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Translates the project's border enum to OpenCV's BorderTypes. Any value without a matching
    /// case falls back to Reflect101, the same default the block uses.
    /// </summary>
    private static BorderTypes ConvertBorderMode(RotateBorderMode mode)
    {
        return mode switch
        {
            RotateBorderMode.Constant =>
                BorderTypes.Constant,

            RotateBorderMode.Replicate =>
                BorderTypes.Replicate,

            RotateBorderMode.Reflect =>
                BorderTypes.Reflect,

            RotateBorderMode.Reflect101 =>
                BorderTypes.Reflect101,

            _ =>
                BorderTypes.Reflect101
        };
    }
}
