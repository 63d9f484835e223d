/*
 * Supplies fixed descriptive texts for the morphological close block: the OpenCV function it
 * names, what closing does, the expected input and output, a recommendation and the parameter
 * names. Both references are null-checked and kept, but no property reads them, so every block
 * gets the same texts.
 */
namespace OpenCVStudio_v0;

public sealed partial class MorphologyCloseBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    public MorphologyCloseBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(
                nameof(projectBlock));
    }

    public string FunctionName =>
        "Cv2.MorphologyEx";

    public string Description =>
        "Заполняет небольшие отверстия и соединяет разрывы в белых областях " +
        "изображения методом морфологического закрытия.";

    public string InputDescription =>
        "Вход: бинарная маска изображения.";

    public string OutputDescription =>
        "Бинарная маска после операции закрытия.";

    public string Requirements =>
        "Рекомендуется использовать бинарное изображение.";

    /// <summary>
    /// This is only a text listing of parameter names; nothing here reads or validates those
    /// parameters.
    /// </summary>
    public string Parameters =>
        "KernelWidth, KernelHeight, KernelShape, Iterations";
}
