namespace OpenCVStudio_v0;

/// <summary>
/// Descriptive, read-only text for the merge block. It has no editable parameters and keeps no
/// state beyond the references it is given.
/// Read-only help texts for the channel merge block. None of these values are settings.
/// </summary>
public sealed partial class MergeChannelsBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    public MergeChannelsBlockProperties(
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

    // ============================================================
    // Информация
    // ============================================================

    public string FunctionName =>
        "Cv2.Merge";

    public string Description =>
        "Объединяет коллекцию одноканальных изображений " +
        "в цветное BGR изображение.";

    /// <summary>
    /// Index order is B, G, R to match the BGR layout that Cv2.Merge produces here. Changing it
    /// would also need the executor input to change.
    /// </summary>
    public string InputDescription =>
        "Вход: ChannelCollection.\r\n" +
        "Канал 0: Blue.\r\n" +
        "Канал 1: Green.\r\n" +
        "Канал 2: Red.";

    public string OutputDescription =>
        "Выход: основное изображение pipeline формата BGR.";

    /// <summary>
    /// These requirements are the ones MergeChannelsExecutor enforces: exactly 3 channels, each
    /// single-channel, all the same size.
    /// </summary>
    public string Requirements =>
        "Коллекция должна содержать 3 одноканальных изображения " +
        "одинакового размера.";

    public string Parameters =>
        "Нет параметров OpenCV.";

    public string ChannelOrder =>
        "Порядок каналов: [0] Blue, [1] Green, [2] Red.";

    public string ResultDescription =>
        "Создаёт трёхканальное цветное изображение из отдельных каналов.";

    public string DataFlow =>
        "ChannelCollection → Image";
}
