using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class DilateBlockProperties
{
    [Category("Ядро")]
    [DisplayName("Ширина")]
    [Description(
        "Ширина структурного элемента. Чем больше значение, тем сильнее расширяются светлые области.")]
    [DefaultValue(3)]
    public int KernelWidth { get; set; } = 3;

    [Category("Ядро")]
    [DisplayName("Высота")]
    [Description(
        "Высота структурного элемента. Чем больше значение, тем сильнее расширяются светлые области.")]
    [DefaultValue(3)]
    public int KernelHeight { get; set; } = 3;

    [Category("Ядро")]
    [DisplayName("Форма")]
    [Description(
        "Форма структурного элемента: прямоугольник, эллипс или крест.")]
    [DefaultValue(MorphologyKernelShape.Rectangle)]
    public MorphologyKernelShape KernelShape { get; set; } =
        MorphologyKernelShape.Rectangle;

    [Category("Параметры")]
    [DisplayName("Итерации")]
    [Description(
        "Количество последовательных выполнений расширения. Чем больше значение, тем сильнее увеличиваются светлые области.")]
    [DefaultValue(1)]
    public int Iterations { get; set; } = 1;

    [Category("Подсказка")]
    [DisplayName("Результат")]
    [ReadOnly(true)]
    public string ResultHint =>
        "Расширение увеличивает светлые области и утолщает светлые объекты.";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }
}

/// <summary>
/// Dilation sets each pixel to the maximum under the kernel, which grows bright regions.
/// </summary>
public sealed class DilateExecutor : IImageBlockExecutor
{
    public string BlockType => DilateBlock.BlockType;

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        int kernelWidth = 3;
        int kernelHeight = 3;
        int iterations = 1;

        MorphologyKernelShape kernelShape =
            MorphologyKernelShape.Rectangle;

        if (int.TryParse(
                block.Parameters
                    .GetValueOrDefault("KernelWidth", "3"),
                out int parsedWidth))
        {
            kernelWidth = parsedWidth;
        }

        if (int.TryParse(
                block.Parameters
                    .GetValueOrDefault("KernelHeight", "3"),
                out int parsedHeight))
        {
            kernelHeight = parsedHeight;
        }

        if (int.TryParse(
                block.Parameters
                    .GetValueOrDefault("Iterations", "1"),
                out int parsedIterations))
        {
            iterations = parsedIterations;
        }

        if (Enum.TryParse(
                block.Parameters
                    .GetValueOrDefault(
                        "KernelShape",
                        MorphologyKernelShape.Rectangle.ToString()),
                out MorphologyKernelShape parsedShape))
        {
            kernelShape = parsedShape;
        }

        // Sizes are clamped to 1..255, so zero or negative values become 1 and very large values
        // can't build huge kernels.
        kernelWidth = Math.Clamp(
            kernelWidth,
            1,
            255);

        kernelHeight = Math.Clamp(
            kernelHeight,
            1,
            255);

        // Iterations are clamped to 1..50. Each iteration dilates the previous result again, so
        // two passes with a 3×3 rectangle spread as far as a single 5×5 pass.
        iterations = Math.Clamp(
            iterations,
            1,
            50);

        // Even sizes are raised to the next odd number so the kernel has a centre pixel: 4 becomes
        // 5, while 255 stays 255. The clamp runs first, so the result never exceeds 255.
        if (kernelWidth % 2 == 0)
        {
            kernelWidth++;
        }

        if (kernelHeight % 2 == 0)
        {
            kernelHeight++;
        }

        // Any shape other than ellipse or cross falls back to a rectangle.
        MorphShapes shape = kernelShape switch
        {
            MorphologyKernelShape.Ellipse =>
                MorphShapes.Ellipse,

            MorphologyKernelShape.Cross =>
                MorphShapes.Cross,

            _ =>
                MorphShapes.Rect
        };

        using Mat kernel = Cv2.GetStructuringElement(
            shape,
            new OpenCvSharp.Size(kernelWidth, kernelHeight));

        Mat output = new();

        Cv2.Dilate(
            src: input,
            dst: output,
            element: kernel,
            iterations: iterations);

        return output;
    }
}
