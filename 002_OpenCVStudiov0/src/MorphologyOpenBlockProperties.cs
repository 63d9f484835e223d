/*
 * Supplies fixed help text for a morphological opening block: the OpenCV call, what the step
 * removes, the expected binary input and the four parameters MorphologyExecutor reads for it.
 */
namespace OpenCVStudio_v0;

public sealed partial class MorphologyOpenBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// A null project manager or block throws ArgumentNullException; the strings returned below are
    /// constants and are the same for every block.
    /// </summary>
    public MorphologyOpenBlockProperties(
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
        "Удаляет мелкие белые объекты и шум методом морфологического открытия.";

    public string InputDescription =>
        "Вход: бинарная маска изображения.";

    public string OutputDescription =>
        "Бинарная маска после операции открытия.";

    public string Requirements =>
        "Рекомендуется использовать бинарное изображение.";

    public string Parameters =>
        "KernelWidth, KernelHeight, KernelShape, Iterations";
}
