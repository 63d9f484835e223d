/*
 * Holds fixed Russian help strings for the AddWeighted block. They cover the OpenCV function it
 * calls, its two inputs, its output, its format requirement, its parameter names and what happens
 * when there is no second image. The constructor only null-checks and stores the ProjectManager
 * and ProjectBlock; none of the shown properties read them.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Read-only help text for the AddWeighted block; the Alpha, Beta and Gamma values themselves are
/// not edited through this class.
/// Read-only документация блока AddWeighted.
/// </summary>
public sealed partial class AddWeightedBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    public AddWeightedBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    public string FunctionName => "Cv2.AddWeighted";

    public string Description =>
        "Смешивает два изображения с заданными коэффициентами.";

    /// <summary>
    /// The two input descriptions are joined with a CR LF line break so they appear as two separate
    /// lines.
    /// </summary>
    public string InputDescription =>
        "Вход 1: основное изображение.\r\nВход 2: второе изображение через SecondImageSource.";

    public string OutputDescription =>
        "Смешанное изображение.";

    public string Requirements =>
        "Размеры и типы изображений должны совпадать.";

    public string Parameters =>
        "Alpha, Beta, Gamma";

    public string InputCount =>
        "2 изображения → 1 изображение";

    /// <summary>
    /// Describes the same case that AddWeightedExecutor reports in its result text when the context
    /// has no second image.
    /// </summary>
    public string MissingSecondImageBehavior =>
        "Если второе изображение отсутствует, используется основное изображение.";
}
