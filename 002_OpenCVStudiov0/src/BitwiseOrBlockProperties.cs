/*
 * Gives fixed display text for the OR block: the function, inputs, output, format rule and the
 * fallback when there is no second image. It holds no editable settings and reads no block
 * parameters. The constructor only demands a non-null manager and block.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Read-only description for the OR block; it has no editable OpenCV parameters.
/// Read-only документация блока BitwiseOr.
/// </summary>
public sealed partial class BitwiseOrBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    public BitwiseOrBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    public string FunctionName => "Cv2.BitwiseOr";

    public string Description =>
        "Выполняет побитовую операцию OR между двумя изображениями.";

    /// <summary>
    /// The \r\n puts each input on its own line when the text is displayed.
    /// </summary>
    public string InputDescription =>
        "Вход 1: основное изображение.\r\nВход 2: второе изображение через SecondImageSource.";

    public string OutputDescription =>
        "Результат побитового объединения двух изображений.";

    public string Requirements =>
        "Размеры и типы изображений должны совпадать.";

    public string Parameters => "Нет параметров OpenCV.";

    public string InputCount => "2 изображения → 1 изображение";

    /// <summary>
    /// Agrees with BitwiseOrExecutor, which ORs the main image with itself in that case. Since x |
    /// x equals x, the pixel values come out unchanged.
    /// </summary>
    public string MissingSecondImageBehavior =>
        "Если второе изображение отсутствует, используется основное изображение.";
}
