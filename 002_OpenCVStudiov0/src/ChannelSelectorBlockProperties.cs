/*
 * Shows the channel-selection block in the property grid as fixed descriptive strings plus two
 * editable channel modes. FirstChannel and SecondChannel keep no fields. They read and write the
 * project manager on every access, so the grid shows the stored parameter each time.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Represents pipeline information and channel settings for the channel-selection block.
/// Only FirstChannel and SecondChannel can be edited. Every other member is get-only text shown in
/// the grid.
/// </summary>
public sealed partial class ChannelSelectorBlockProperties
{
    /// <summary>
    /// Set once in the constructor and null-checked there, so the properties below use them without
    /// further checks.
    /// </summary>
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    public ChannelSelectorBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    /// <summary>
    /// Gets the OpenCV function used by the block.
    /// </summary>
    public string FunctionName => "Cv2.Split";

    public string Description =>
        "Извлекает выбранные цветовые каналы из двух изображений и передает их в два выходных слота pipeline.";

    public string InputDescription =>
        "Вход 1: основное изображение.\r\nВход 2: второе изображение через SecondImageSource.";

    public string OutputDescription =>
        "Выход 1: выбранный канал в основном слоте.\r\nВыход 2: выбранный канал во втором слоте.";

    public string Requirements =>
        "Для выбора каналов изображение должно быть трехканальным BGR.";

    public string Parameters => "FirstChannel, SecondChannel";

    public ChannelSelectionMode FirstChannel
    {
        // A block with no stored FirstChannel reads as Original, the same default the executor
        // uses, which makes it clone the image.
        get => projectManager.GetBlockParameter(
            projectBlock.Id,
            "FirstChannel",
            ChannelSelectionMode.Original);
        // Every assignment is written to the project, with no equality check on the value.
        set => projectManager.SetBlockParameter(projectBlock.Id, "FirstChannel", value);
    }

    public ChannelSelectionMode SecondChannel
    {
        get => projectManager.GetBlockParameter(
            projectBlock.Id,
            "SecondChannel",
            ChannelSelectionMode.Original);
        set => projectManager.SetBlockParameter(projectBlock.Id, "SecondChannel", value);
    }

    public string FirstChannelDescription =>
        "Канал первого изображения: Original, Blue, Green, Red.";

    public string SecondChannelDescription =>
        "Канал второго изображения: Original, Blue, Green, Red.";

    /// <summary>
    /// Matches the executor, which uses the main image as the second source when the context has no
    /// second image.
    /// </summary>
    public string MissingSecondImageBehavior =>
        "Если второе изображение отсутствует, используется основное изображение.";

    public string InputCount => "2 изображения → 2 изображения";
}
