/*
 * Returns constant help strings for the two-image multiply step, including how many images it
 * takes and what happens without a second one. None of these members reads or writes block
 * parameters.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Describes the two-input Multiply block for the property grid. All of its text is read-only.
/// Help texts for the two-image multiply block.
/// </summary>
public sealed partial class MultiplyBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Both arguments must be non-null, or ArgumentNullException is thrown.
    /// </summary>
    public MultiplyBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    public string FunctionName => "Cv2.Multiply";

    public string Description =>
        "Выполняет арифметическое умножение двух изображений.";

    /// <summary>
    /// The \r\n pair puts each input on its own line when the text is shown.
    /// </summary>
    public string InputDescription =>
        "Вход 1: основное изображение.\r\n" +
        "Вход 2: второе изображение через SecondImageSource.";

    public string OutputDescription =>
        "Изображение результата умножения.";

    public string Requirements =>
        "Размеры и типы изображений должны совпадать.";

    public string Parameters =>
        "Нет параметров OpenCV.";

    public string InputCount =>
        "2 изображения → 1 изображение";

    /// <summary>
    /// MultiplyExecutor reports the same fallback in its result text, saying that the image was
    /// multiplied by itself.
    /// </summary>
    public string MissingSecondImageBehavior =>
        "Если второе изображение отсутствует, используется основное изображение.";
}
