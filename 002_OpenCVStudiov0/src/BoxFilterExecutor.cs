/*
 * Runs an OpenCV box filter on the input image and returns a new Mat owned by the caller. The
 * kernel size, normalisation flag and border mode are read from the project manager on each call.
 * Parameters are checked before the output Mat is allocated. If filtering fails or yields an empty
 * image, the output is disposed and the exception rethrown.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

public sealed partial class BoxFilterExecutor : IImageBlockExecutor
{
    public string BlockType => "BoxFilter";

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
                "В блок BoxFilter передано пустое изображение.",
                nameof(input));
        }

        int kernelWidth =
            projectManager.GetBlockParameter(
                block.Id,
                "KernelWidth",
                3);

        int kernelHeight =
            projectManager.GetBlockParameter(
                block.Id,
                "KernelHeight",
                3);

        // With normalize false the window sum is returned, which saturates easily for 8-bit input:
        // a 3×3 window of value 100 sums to 900, which is clipped to 255.
        bool normalize =
            projectManager.GetBlockParameter(
                block.Id,
                "Normalize",
                true);

        BoxFilterBorderMode borderMode =
            projectManager.GetBlockParameter(
                block.Id,
                "BorderMode",
                BoxFilterBorderMode.Default);

        // The 1..999 range is checked here independently of the property setters' clamping. An
        // out-of-range stored value throws InvalidOperationException naming the block instead of
        // being corrected.
        ValidateParameters(
            kernelWidth,
            kernelHeight,
            block);

        BorderTypes borderType =
            ConvertBorderMode(borderMode);

        Mat output = new();

        try
        {
            // Depth -1 keeps the input's depth, so a 16-bit image stays 16-bit. Point(-1,-1)
            // places the anchor at the kernel centre.
            Cv2.BoxFilter(
                input,
                output,
                -1,
                new Size(
                    kernelWidth,
                    kernelHeight),
                new Point(-1, -1),
                normalize,
                borderType);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            // Releases the native buffer if BoxFilter or the empty-result check throws; on
            // success, ownership passes to the caller.
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Even sizes pass, unlike the Gaussian and Median blur rules, so a 4×6 box is valid.
    /// </summary>
    private static void ValidateParameters(
        int kernelWidth,
        int kernelHeight,
        ProjectBlock block)
    {
        if (kernelWidth < 1)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: ширина ядра должна быть не меньше 1.");
        }

        if (kernelHeight < 1)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: высота ядра должна быть не меньше 1.");
        }

        if (kernelWidth > 999)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: ширина ядра не должна превышать 999.");
        }

        if (kernelHeight > 999)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: высота ядра не должна превышать 999.");
        }
    }

    /// <summary>
    /// Maps each member one-to-one onto an OpenCV border type. Any other enum value, such as a cast
    /// integer that names no member, throws before the output is allocated.
    /// </summary>
    private static BorderTypes ConvertBorderMode(
        BoxFilterBorderMode borderMode)
    {
        return borderMode switch
        {
            BoxFilterBorderMode.Default =>
                BorderTypes.Default,

            BoxFilterBorderMode.Replicate =>
                BorderTypes.Replicate,

            BoxFilterBorderMode.Reflect =>
                BorderTypes.Reflect,

            BoxFilterBorderMode.Reflect101 =>
                BorderTypes.Reflect101,

            BoxFilterBorderMode.Constant =>
                BorderTypes.Constant,

            _ =>
                throw new ArgumentOutOfRangeException(
                    nameof(borderMode),
                    borderMode,
                    "Неизвестный режим обработки границ.")
        };
    }
}
