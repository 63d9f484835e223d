/*
 * Applies morphological erosion to an image as one pipeline block. Execute reads the kernel width,
 * height, iteration count and kernel shape stored for the block in ProjectManager and checks them
 * with ValidateParameters. ConvertKernelShape maps the shape to OpenCV's MorphShapes, and Execute
 * then builds a structuring element and runs Cv2.Erode into a new Mat. The returned Mat belongs to
 * the caller; if erosion fails it is disposed before the exception propagates, and the kernel is
 * released by its using declaration.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

public sealed class ErodeExecutor : IImageBlockExecutor
{
    public string BlockType => "Erode";

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // An empty Mat is rejected before any parameter is read, so this ArgumentException is
        // raised however the block is configured.
        if (input.Empty())
            throw new ArgumentException("В блок эрозии передано пустое изображение.", nameof(input));

        // The last argument of each read is the default handed to GetBlockParameter: width 3,
        // height 3, one iteration and a rectangular shape.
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

        var kernelShape = projectManager.GetBlockParameter(
            block.Id,
            "KernelShape",
            MorphologyKernelShape.Rectangle);

        // Validation runs before the kernel is allocated, so a bad width, height or iteration
        // count throws without creating any native Mat.
        ValidateParameters(
            kernelWidth,
            kernelHeight,
            iterations,
            block);

        var morphShape = ConvertKernelShape(kernelShape);

        // The size is width by height in pixels, so KernelWidth 5 and KernelHeight 3 with
        // Rectangle yield a block of ones 5 columns wide and 3 rows high. Anchor (-1, -1) tells
        // OpenCV to use the kernel centre.
        using var kernel = Cv2.GetStructuringElement(
            morphShape,
            new Size(kernelWidth, kernelHeight),
            new Point(-1, -1));

        var output = new Mat();

        try
        {
            // With iterations set to n, the erosion is applied n times in a row, so a 3 by 3
            // rectangle run twice shrinks bright regions as far as one 5 by 5 pass.
            Cv2.Erode(
                src: input,
                dst: output,
                element: kernel,
                anchor: new Point(-1, -1),
                iterations: iterations,
                borderType: BorderTypes.Default);

            if (output.Empty())
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустое изображение.");

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    private static void ValidateParameters(
        int kernelWidth,
        int kernelHeight,
        int iterations,
        ProjectBlock block)
    {
        // Bounds are checked in the order width, height, iterations, so only the first violated
        // rule is reported. Both sizes must lie in 1..999 and iterations in 1..100.
        if (kernelWidth < 1)
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: ширина ядра должна быть не меньше 1.");

        if (kernelHeight < 1)
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: высота ядра должна быть не меньше 1.");

        if (kernelWidth > 999)
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: ширина ядра не должна превышать 999.");

        if (kernelHeight > 999)
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: высота ядра не должна превышать 999.");

        if (iterations < 1)
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: количество итераций должно быть не меньше 1.");

        if (iterations > 100)
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: количество итераций не должно превышать 100.");
    }

    private static MorphShapes ConvertKernelShape(
        MorphologyKernelShape kernelShape)
    {
        // An enum value outside the three named members, such as an integer cast to
        // MorphologyKernelShape, ends in ArgumentOutOfRangeException.
        return kernelShape switch
        {
            MorphologyKernelShape.Rectangle => MorphShapes.Rect,
            MorphologyKernelShape.Ellipse => MorphShapes.Ellipse,
            MorphologyKernelShape.Cross => MorphShapes.Cross,
            _ => throw new ArgumentOutOfRangeException(
                nameof(kernelShape),
                kernelShape,
                "Неизвестная форма ядра.")
        };
    }
}
