using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Represents a project-backed settings object for the color-channel block.
/// Instances of this class are edited by the Properties panel.
/// </summary>
public sealed partial class ColorChannelBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private ColorSpaceMode colorSpace;
    private int channel;

    /// <summary>
    /// Initializes the property wrapper from project block parameters.
    /// </summary>
    /// <param name="projectManager">Project manager used for parameter access.</param>
    /// <param name="projectBlock">Project block being edited.</param>
    public ColorChannelBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        colorSpace = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ColorSpace",
            ColorSpaceMode.BGR);

        // Channel is a zero-based index into the converted three-channel image.
        channel = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Channel",
            0);
    }

    /// <summary>
    /// Gets or sets the color-space conversion applied before channel extraction.
    /// </summary>
    [Category("Параметры")]
    [DisplayName("Цветовое пространство")]
    [Description("Цветовое пространство, из которого выделяется канал.")]
    public ColorSpaceMode ColorSpace
    {
        get => colorSpace;

        set
        {
            // The colour space is an enum and has no range check here; unknown values are rejected
            // only at execution.
            if (colorSpace == value)
            {
                return;
            }

            colorSpace = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ColorSpace",
                value);
        }
    }

    /// <summary>
    /// Gets or sets the zero-based output channel.
    /// </summary>
    [Category("Параметры")]
    [DisplayName("Канал")]
    [Description("Номер канала от 0 до 2.")]
    public int Channel
    {
        get => channel;

        set
        {
            // Range is checked before the equality test, so an invalid value always throws.
            if (value < 0 || value > 2)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Номер канала должен быть от 0 до 2.");
            }

            if (channel == value)
            {
                return;
            }

            channel = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Channel",
                value);
        }
    }

    /// <summary>
    /// Gets read-only block name.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    /// <summary>
    /// Gets read-only block type.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Gets read-only one-based visual position.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
