/*
 * Supplies fixed help text for a morphological gradient block. It names MorphologyEx as the OpenCV
 * call and lists the kernel size, shape and iteration parameters that MorphologyExecutor reads.
 */
namespace OpenCVStudio_v0;

public sealed partial class MorphologyGradientBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Both arguments must be non-null, otherwise the constructor throws ArgumentNullException;
    /// every text property below is a constant and does not depend on them.
    /// </summary>
    public MorphologyGradientBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    public string FunctionName => "Cv2.MorphologyEx";

    public string Description =>
        "Вычисляет границу объектов как разницу между расширением и эрозией изображения.";

    public string InputDescription =>
        "Вход: бинарная маска изображения.";

    public string OutputDescription =>
        "Изображение границ объектов.";

    public string Requirements =>
        "Рекомендуется использовать бинарное изображение.";

    public string Parameters =>
        "KernelWidth, KernelHeight, KernelShape, Iterations";
}
