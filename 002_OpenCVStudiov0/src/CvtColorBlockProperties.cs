using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока преобразования цветового пространства CvtColor.
/// Показывается в PropertyGrid при выборе блока.
/// </summary>
public sealed partial class CvtColorBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached mode, read once from the project when the panel is created.
    /// </summary>
    private ColorConversionMode conversionMode;

    /// <summary>
    /// Создаёт объект свойств блока CvtColor.
    /// </summary>
    /// <param name="projectManager">Менеджер проекта.</param>
    /// <param name="projectBlock">Редактируемый блок.</param>
    public CvtColorBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        // The default must match the one in CvtColorExecutor.
        conversionMode =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "ConversionMode",
                ColorConversionMode.BgrToGray);
    }

    /// <summary>
    /// Направление цветового преобразования.
    /// </summary>
    [Category("Параметры")]
    [DisplayName("Преобразование")]
    [Description("Направление преобразования цветового пространства.")]
    public ColorConversionMode ConversionMode
    {
        get => conversionMode;

        set
        {
            // Skips writing to the project when the value is unchanged.
            if (conversionMode == value)
            {
                return;
            }

            conversionMode = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ConversionMode",
                value);
        }
    }

    /// <summary>
    /// Название блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    /// <summary>
    /// Тип блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Позиция блока в цепочке (1-based).
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
