namespace OpenCVStudio_v0;

/// <summary>
/// Help text for the AddWeighted block and its Alpha, Beta and Gamma weights.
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

    public string InputDescription =>
        "Вход 1: основное изображение.\r\nВход 2: второе изображение через SecondImageSource.";

    public string OutputDescription =>
        "Смешанное изображение.";

    public string Requirements =>
        "Размеры и типы изображений должны совпадать.";

    public string Parameters =>
        "Alpha, Beta, Gamma";

    // The defaults match the ones AddWeightedExecutor reads.
    public double Alpha
    {
        get => projectManager.GetBlockParameter(projectBlock.Id, "Alpha", 0.5);
        set => projectManager.SetBlockParameter(projectBlock.Id, "Alpha", value);
    }

    public double Beta
    {
        get => projectManager.GetBlockParameter(projectBlock.Id, "Beta", 0.5);
        set => projectManager.SetBlockParameter(projectBlock.Id, "Beta", value);
    }

    public double Gamma
    {
        get => projectManager.GetBlockParameter(projectBlock.Id, "Gamma", 0.0);
        set => projectManager.SetBlockParameter(projectBlock.Id, "Gamma", value);
    }

    public string InputCount =>
        "2 изображения → 1 изображение";

    public string MissingSecondImageBehavior =>
        "Если второе изображение отсутствует, используется основное изображение.";
}
