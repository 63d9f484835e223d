/*
 * Pads an image with margins on all four sides using OpenCV's CopyMakeBorder. Execute reads the
 * four margin sizes, the fill mode and the fill value from the block's stored parameters and
 * checks them all in ValidateParameters. It then maps the project's fill-mode enum to an OpenCV
 * border type and returns a new Mat, which the caller owns.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AddBorderExecutor : IImageBlockExecutor
{
    public string BlockType => "AddBorder";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input, nameof(input));
        ArgumentNullException.ThrowIfNull(block, nameof(block));
        ArgumentNullException.ThrowIfNull(projectManager, nameof(projectManager));

        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок добавления полей передано пустое изображение.",
                nameof(input));
        }

        // Missing parameters fall back to defaults: 50 pixels on each side, Constant fill and a
        // fill value of 0.
        int top = projectManager.GetBlockParameter(
            block.Id,
            "Top",
            50);

        int bottom = projectManager.GetBlockParameter(
            block.Id,
            "Bottom",
            50);

        int left = projectManager.GetBlockParameter(
            block.Id,
            "Left",
            50);

        int right = projectManager.GetBlockParameter(
            block.Id,
            "Right",
            50);

        // The fill mode is stored as a RotateBorderMode value and is translated to OpenCV's
        // BorderTypes only when CopyMakeBorder is called.
        RotateBorderMode borderMode = projectManager.GetBlockParameter(
            block.Id,
            "BorderMode",
            RotateBorderMode.Constant);

        double borderValue = projectManager.GetBlockParameter(
            block.Id,
            "BorderValue",
            0.0);

        // Validation runs before the result Mat is allocated, so a bad parameter throws while
        // there is still nothing to dispose.
        ValidateParameters(
            input,
            top,
            bottom,
            left,
            right,
            borderMode,
            borderValue);

        // If CopyMakeBorder or the emptiness check throws, the catch block disposes this Mat. On
        // success, ownership passes to the caller.
        Mat result = new();

        try
        {
            // The output grows by the margins: a 640x480 input with the default 50 on every side
            // becomes 740x580. Scalar.All puts the same value in every channel, and OpenCV uses it
            // only in Constant mode.
            Cv2.CopyMakeBorder(
                input,
                result,
                top,
                bottom,
                left,
                right,
                ConvertBorderMode(borderMode),
                Scalar.All(borderValue));

            if (result.Empty())
            {
                throw new InvalidOperationException(
                    "Блок добавления полей вернул пустое изображение.");
            }

            return result;
        }
        catch
        {
            result.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Maps the four supported modes one to one. Any other value throws here, including one that
    /// passed the Enum.IsDefined check.
    /// </summary>
    private static BorderTypes ConvertBorderMode(
        RotateBorderMode borderMode)
    {
        return borderMode switch
        {
            RotateBorderMode.Constant => BorderTypes.Constant,

            RotateBorderMode.Replicate => BorderTypes.Replicate,

            RotateBorderMode.Reflect => BorderTypes.Reflect,

            RotateBorderMode.Reflect101 => BorderTypes.Reflect101,

            _ => throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим заполнения полей.")
        };
    }

    /// <summary>
    /// Throws on the first bad parameter. Each margin must be 0–100000, the mode must be a named
    /// enum member, and the fill value must be finite and between 0 and 255.
    /// </summary>
    private static void ValidateParameters(
        Mat input,
        int top,
        int bottom,
        int left,
        int right,
        RotateBorderMode borderMode,
        double borderValue)
    {
        ValidateBorderSize(top, nameof(top));
        ValidateBorderSize(bottom, nameof(bottom));
        ValidateBorderSize(left, nameof(left));
        ValidateBorderSize(right, nameof(right));

        if (!Enum.IsDefined(borderMode))
        {
            throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим заполнения полей.");
        }

        // NaN fails every comparison, so it needs its own check before the range test.
        if (double.IsNaN(borderValue)
            || double.IsInfinity(borderValue)
            || borderValue < 0.0
            || borderValue > 255.0)
        {
            throw new ArgumentException(
                "Значение фона должно быть от 0 до 255.");
        }

        // The sums are computed in long so they cannot wrap before the comparison. For example, a
        // width of 2147400000 plus two margins of 50000 exceeds int.MaxValue and is rejected.
        long resultWidth = (long)input.Width + left + right;
        long resultHeight = (long)input.Height + top + bottom;

        if (resultWidth > int.MaxValue || resultHeight > int.MaxValue)
        {
            throw new ArgumentException(
                "Размер результата после добавления полей слишком велик.");
        }
    }

    private static void ValidateBorderSize(
        int value,
        string parameterName)
    {
        // Both ends are inclusive: 0 adds no margin on that side, 100000 is accepted and 100001
        // throws.
        if (value < 0 || value > 100000)
        {
            throw new ArgumentOutOfRangeException(
                parameterName,
                value,
                "Размер поля должен быть от 0 до 100000 пикселей.");
        }
    }
}
