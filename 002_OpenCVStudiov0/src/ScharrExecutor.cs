/*
 * Computes an 8-bit edge-strength image with the Scharr operator. Execute reads direction, scale,
 * delta, gray conversion and border mode from ProjectManager and checks them. It then makes a
 * private copy or gray version of the input and passes it to ExecuteSingleDirection or
 * ExecuteBothDirections. Both paths compute a signed 16-bit gradient and take its absolute value
 * with saturation to 8 bits; the two-direction path then averages the X and Y magnitudes.
 * Intermediate Mats are disposed here, and only the returned Mat passes to the caller.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Исполнитель блока оператора Шарра.
/// </summary>
public sealed class ScharrExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Same inclusive bounds as ScharrBlockProperties; the two sets must change together.
    /// </summary>
    private const double MinimumScale = 0.000001;
    private const double MaximumScale = 10000.0;

    private const double MinimumDelta = -1000000.0;
    private const double MaximumDelta = 1000000.0;

    public string BlockType => "Scharr";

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
                "В блок оператора Шарра передано пустое изображение.",
                nameof(input));
        }

        SobelDirection direction = projectManager.GetBlockParameter(
            block.Id,
            "Direction",
            SobelDirection.Both);

        double scale = projectManager.GetBlockParameter(
            block.Id,
            "Scale",
            1.0);

        double delta = projectManager.GetBlockParameter(
            block.Id,
            "Delta",
            0.0);

        bool convertToGray = projectManager.GetBlockParameter(
            block.Id,
            "ConvertToGray",
            true);

        RotateBorderMode borderMode = projectManager.GetBlockParameter(
            block.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);

        // Parameters are checked before any Mat is created, so a bad stored value throws without
        // allocating anything.
        ValidateParameters(
            direction,
            scale,
            delta,
            borderMode);

        using Mat prepared = PrepareInput(input, convertToGray);

        // prepared is disposed when Execute returns. Each path writes its result into its own new
        // Mat, and that Mat is what the caller receives.
        return direction switch
        {
            SobelDirection.X => ExecuteSingleDirection(
                prepared,
                dx: 1,
                dy: 0,
                scale,
                delta,
                borderMode),

            SobelDirection.Y => ExecuteSingleDirection(
                prepared,
                dx: 0,
                dy: 1,
                scale,
                delta,
                borderMode),

            SobelDirection.Both => ExecuteBothDirections(
                prepared,
                scale,
                delta,
                borderMode),

            _ => throw new ArgumentOutOfRangeException(nameof(direction))
        };
    }

    /// <summary>
    /// Always returns a Mat that Execute disposes. When no conversion is done it is a clone, so
    /// disposing it never releases the caller's input.
    /// </summary>
    private static Mat PrepareInput(Mat input, bool convertToGray)
    {
        // With conversion off, a color image goes to Scharr as it is: OpenCV filters each channel
        // and the result keeps the channel count.
        if (!convertToGray)
            return input.Clone();

        // A single-channel image is already gray; it is still cloned for the ownership reason
        // above.
        if (input.Channels() == 1)
            return input.Clone();

        Mat gray = new();

        try
        {
            // Three channels are read as BGR and four as BGRA. Any other count, such as two,
            // throws, and the catch disposes the unused gray Mat.
            if (input.Channels() == 3)
                Cv2.CvtColor(input, gray, ColorConversionCodes.BGR2GRAY);
            else if (input.Channels() == 4)
                Cv2.CvtColor(input, gray, ColorConversionCodes.BGRA2GRAY);
            else
                throw new ArgumentException("Неподдерживаемое количество каналов.");

            return gray;
        }
        catch
        {
            gray.Dispose();
            throw;
        }
    }

    private static Mat ExecuteSingleDirection(
        Mat input,
        int dx,
        int dy,
        double scale,
        double delta,
        RotateBorderMode borderMode)
    {
        using Mat gradient = new();
        Mat output = new();

        try
        {
            // CV_16S keeps negative gradients, which an 8-bit depth would clip to 0. Scale and
            // delta are applied here, before the absolute value, so with delta 10 a gradient of
            // −40 becomes −30 and then 30.
            Cv2.Scharr(
                src: input,
                dst: gradient,
                ddepth: MatType.CV_16S,
                xorder: dx,
                yorder: dy,
                scale: scale,
                delta: delta,
                borderType: ConvertBorderMode(borderMode));

            // Takes the absolute value and saturates to 8 bits: −40 gives 40 and −300 gives 255.
            Cv2.ConvertScaleAbs(
                gradient,
                output,
                alpha: 1.0,
                beta: 0.0);

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    private static Mat ExecuteBothDirections(
        Mat input,
        double scale,
        double delta,
        RotateBorderMode borderMode)
    {
        using Mat gradientX = new();
        using Mat gradientY = new();
        using Mat absoluteX = new();
        using Mat absoluteY = new();
        Mat output = new();

        try
        {
            // Converted inside the try, so if this throws, the catch still disposes output.
            BorderTypes border = ConvertBorderMode(borderMode);

            Cv2.Scharr(
                input,
                gradientX,
                MatType.CV_16S,
                xorder: 1,
                yorder: 0,
                scale: scale,
                delta: delta,
                borderType: border);

            Cv2.Scharr(
                input,
                gradientY,
                MatType.CV_16S,
                xorder: 0,
                yorder: 1,
                scale: scale,
                delta: delta,
                borderType: border);

            Cv2.ConvertScaleAbs(
                gradientX,
                absoluteX,
                alpha: 1.0,
                beta: 0.0);

            Cv2.ConvertScaleAbs(
                gradientY,
                absoluteY,
                alpha: 1.0,
                beta: 0.0);

            // Equal-weight average of the two magnitudes, rounded and saturated to 8 bits. |gx|
            // 200 and |gy| 100 give 150, so an edge that responds in one direction only reaches
            // half its single-direction value.
            Cv2.AddWeighted(
                absoluteX,
                alpha: 0.5,
                absoluteY,
                beta: 0.5,
                gamma: 0.0,
                dst: output);

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Maps to OpenCV border types; values with no case here throw.
    /// </summary>
    private static BorderTypes ConvertBorderMode(RotateBorderMode mode)
    {
        return mode switch
        {
            RotateBorderMode.Constant => BorderTypes.Constant,
            RotateBorderMode.Replicate => BorderTypes.Replicate,
            RotateBorderMode.Reflect => BorderTypes.Reflect,
            RotateBorderMode.Reflect101 => BorderTypes.Reflect101,

            _ => throw new ArgumentOutOfRangeException(nameof(mode))
        };
    }

    /// <summary>
    /// Unlike the property setters, these throw ArgumentOutOfRangeException that carries only the
    /// parameter name, with no message text.
    /// </summary>
    private static void ValidateParameters(
        SobelDirection direction,
        double scale,
        double delta,
        RotateBorderMode borderMode)
    {
        if (!Enum.IsDefined(direction))
            throw new ArgumentOutOfRangeException(nameof(direction));

        if (scale < MinimumScale || scale > MaximumScale)
            throw new ArgumentOutOfRangeException(nameof(scale));

        if (delta < MinimumDelta || delta > MaximumDelta)
            throw new ArgumentOutOfRangeException(nameof(delta));

        if (!Enum.IsDefined(borderMode))
            throw new ArgumentOutOfRangeException(nameof(borderMode));
    }
}
