/*
 * Exposes the ApplyColorMap block's "ColorMap" parameter as an editable property, plus a purpose
 * hint and read-only block details, marked with ComponentModel attributes for display. The
 * constructor reads the stored map once, falling back to Jet. The setter writes to the
 * ProjectManager only when the choice changes.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ApplyColorMapBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Local copy of the stored map. The getter returns this copy, not a fresh read from the
    /// project.
    /// </summary>
    private ColorMapMode colorMap;

    public ApplyColorMapBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        colorMap = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ColorMap",
            ColorMapMode.Jet);
    }

    /// <summary>
    /// DefaultValue matches the constructor's fallback of Jet, so a property grid treats Jet as the
    /// unmodified value.
    /// </summary>
    [Category("Параметры")]
    [DisplayName("Цветовая карта")]
    [Description("Палитра, используемая для преобразования значений яркости 0–255 в цвета.")]
    [DefaultValue(ColorMapMode.Jet)]
    public ColorMapMode ColorMap
    {
        get => colorMap;

        set
        {
            // Choosing the same map again returns early, and nothing is written to the project.
            if (colorMap == value)
            {
                return;
            }

            colorMap = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ColorMap",
                value);
        }
    }

    /// <summary>
    /// Matches the check in ApplyColorMapExecutor, which rejects anything other than 8-bit
    /// single-channel input.
    /// </summary>
    [Category("Подсказка")]
    [DisplayName("Назначение")]
    [ReadOnly(true)]
    public string Purpose =>
        "Преобразует CV_8UC1 в цветное CV_8UC3";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName =>
        projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType =>
        projectBlock.BlockType;

    /// <summary>
    /// Order is zero-based, so the first block is shown as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position =>
        projectBlock.Order + 1;
}
