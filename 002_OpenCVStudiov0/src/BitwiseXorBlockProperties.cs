/*
 * Provides fixed display text for the XOR block: the OpenCV function, the inputs, the output, the
 * matching-format rule and what happens without a second image. No parameters are read or written.
 * The constructor only rejects a null manager or block.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Read-only description for the XOR block; it has no editable OpenCV parameters.
/// Read-only документация блока BitwiseXor.
/// </summary>
public sealed partial class BitwiseXorBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    public BitwiseXorBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    public string FunctionName => "Cv2.BitwiseXor";

    public string Description =>
        "Выполняет побитовую операцию XOR между двумя изображениями.";

    /// <summary>
    /// The \r\n breaks the two input lines apart when they are shown.
    /// </summary>
    public string InputDescription =>
        "Вход 1: основное изображение.\r\nВход 2: второе изображение через SecondImageSource.";

    public string OutputDescription =>
        "Изображение областей, отличающихся между двумя входами.";

    public string Requirements =>
        "Размеры и типы изображений должны совпадать.";

    public string Parameters => "Нет параметров OpenCV.";

    public string InputCount => "2 изображения → 1 изображение";

    /// <summary>
    /// Agrees with BitwiseXorExecutor. Since x ^ x is 0, XOR of the image with itself yields an
    /// all-zero image of the same size and type.
    /// </summary>
    public string MissingSecondImageBehavior =>
        "Если второе изображение отсутствует, используется основное изображение.";
}
