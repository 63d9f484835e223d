/*
 * Applies one morphological operation to an image, using block parameters held by the project
 * manager, and returns a new image. Execute rejects empty input and reads the operation, kernel
 * shape, kernel width, kernel height and iteration count, with defaults for each. It checks them
 * in ValidateParameters, maps the shape in ConvertKernelShape, builds the structuring element and
 * hands everything to ExecuteOperation. The kernel is freed when Execute returns. The output Mat
 * goes to the caller, or is freed if any step fails.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

public sealed partial class MorphologyExecutor : IImageBlockExecutor
{
    public string BlockType => "Morphology";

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
                "В Morphology передано пустое изображение.",
                nameof(input));
        }

        // Missing parameters fall back to an opening with a 3 by 3 rectangle, applied once.
        var operation = projectManager.GetBlockParameter(
            block.Id,
            "Operation",
            MorphologyOperationMode.Open);

        var kernelShape = projectManager.GetBlockParameter(
            block.Id,
            "KernelShape",
            MorphologyKernelShape.Rectangle);

        var kernelWidth = projectManager.GetBlockParameter(
            block.Id,
            "KernelWidth",
            3);

        var kernelHeight = projectManager.GetBlockParameter(
            block.Id,
            "KernelHeight",
            3);

        var iterations = projectManager.GetBlockParameter(
            block.Id,
            "Iterations",
            1);

        // Validation runs before any native allocation, so bad settings throw before a kernel or
        // output Mat exists.
        ValidateParameters(
            kernelWidth,
            kernelHeight,
            iterations);

        var morphShape =
            ConvertKernelShape(kernelShape);

        // Size takes width first, so width 5 and height 3 give a kernel five columns wide and
        // three rows tall.
        using var kernel =
            Cv2.GetStructuringElement(
                morphShape,
                new Size(
                    kernelWidth,
                    kernelHeight));

        // The output starts empty, and the OpenCV call fills it with an image of the input's size
        // and type.
        var output = new Mat();

        try
        {
            ExecuteOperation(
                input,
                output,
                kernel,
                operation,
                iterations);

            // A result that is still empty after the call counts as a failure and is not passed
            // downstream.
            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "Morphology вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            // The caller never receives output when a step throws, so it is released here and the
            // same exception is rethrown.
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Erode and Dilate are called directly, and the other five modes go through MorphologyEx with
    /// the matching MorphTypes value; iterations are passed to every call. In MorphologyEx the
    /// count applies to each inner step, so Open with 2 iterations erodes twice and then dilates
    /// twice. An enum value with no case, such as an out-of-range integer read from a project,
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    private static void ExecuteOperation(
        Mat input,
        Mat output,
        Mat kernel,
        MorphologyOperationMode operation,
        int iterations)
    {
        switch (operation)
        {
            case MorphologyOperationMode.Erode:
                Cv2.Erode(
                    input,
                    output,
                    kernel,
                    iterations: iterations);

                break;

            case MorphologyOperationMode.Dilate:
                Cv2.Dilate(
                    input,
                    output,
                    kernel,
                    iterations: iterations);

                break;

            case MorphologyOperationMode.Open:
                Cv2.MorphologyEx(
                    input,
                    output,
                    MorphTypes.Open,
                    kernel,
                    iterations: iterations);

                break;

            case MorphologyOperationMode.Close:
                Cv2.MorphologyEx(
                    input,
                    output,
                    MorphTypes.Close,
                    kernel,
                    iterations: iterations);

                break;

            // Gradient is dilation minus erosion, so a solid white square on black becomes its
            // outline; with a 3 by 3 rectangle that band is two pixels wide, one outside and one
            // inside the original edge.
            case MorphologyOperationMode.Gradient:
                Cv2.MorphologyEx(
                    input,
                    output,
                    MorphTypes.Gradient,
                    kernel,
                    iterations: iterations);

                break;

            case MorphologyOperationMode.TopHat:
                Cv2.MorphologyEx(
                    input,
                    output,
                    MorphTypes.TopHat,
                    kernel,
                    iterations: iterations);

                break;

            case MorphologyOperationMode.BlackHat:
                Cv2.MorphologyEx(
                    input,
                    output,
                    MorphTypes.BlackHat,
                    kernel,
                    iterations: iterations);

                break;

            default:
                throw new ArgumentOutOfRangeException(
                    nameof(operation),
                    operation,
                    "Неизвестная морфологическая операция.");
        }
    }

    /// <summary>
    /// Maps the project's kernel shape enum onto OpenCV's MorphShapes; a value outside the three
    /// named shapes throws instead of falling back to a default.
    /// </summary>
    private static MorphShapes ConvertKernelShape(
        MorphologyKernelShape kernelShape)
    {
        return kernelShape switch
        {
            MorphologyKernelShape.Rectangle =>
                MorphShapes.Rect,

            MorphologyKernelShape.Ellipse =>
                MorphShapes.Ellipse,

            MorphologyKernelShape.Cross =>
                MorphShapes.Cross,

            _ => throw new ArgumentOutOfRangeException(
                nameof(kernelShape),
                kernelShape,
                "Неизвестная форма ядра.")
        };
    }

    /// <summary>
    /// Both kernel sides must be odd and within 1..255, and iterations must be within 1..100: width
    /// 4 or 257 throws, while 255 passes. Odd sides give the element a single centre pixel, which
    /// is where the default anchor sits. Width is checked before height, so when both are bad only
    /// the width message is reported.
    /// </summary>
    private static void ValidateParameters(
        int kernelWidth,
        int kernelHeight,
        int iterations)
    {
        var isKernelWidthValid =
            kernelWidth >= 1 &&
            kernelWidth <= 255 &&
            kernelWidth % 2 != 0;

        if (!isKernelWidthValid)
        {
            throw new ArgumentException(
                "Ширина ядра должна быть нечётной и находиться от 1 до 255.");
        }

        var isKernelHeightValid =
            kernelHeight >= 1 &&
            kernelHeight <= 255 &&
            kernelHeight % 2 != 0;

        if (!isKernelHeightValid)
        {
            throw new ArgumentException(
                "Высота ядра должна быть нечётной и находиться от 1 до 255.");
        }

        if (iterations < 1 ||
            iterations > 100)
        {
            throw new ArgumentException(
                "Количество повторов должно быть от 1 до 100.");
        }
    }
}
