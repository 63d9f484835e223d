/*
 * Property-grid wrapper for an ExtractChannel block. The constructor caches the stored
 * ChannelIndex, and the setter clamps each edit and writes it back through ProjectManager. The
 * remaining read-only properties show channel-order hints and the block's name, type and position.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class ExtractChannelBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private int channelIndex;

    public ExtractChannelBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // The stored index is read once, so later changes made elsewhere to the same parameter are
        // not seen by this instance.
        channelIndex = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ChannelIndex",
            0);
    }

    [Category("Параметры")]
    [DisplayName("Номер канала")]
    [Description("Индекс извлекаемого канала. Нумерация начинается с нуля.")]
    [DefaultValue(0)]
    public int ChannelIndex
    {
        get => channelIndex;

        set
        {
            // Clamping to 0..3 allows up to four channels, so 7 becomes 3 and -1 becomes 0.
            // Whether the chosen index exists in the actual image is checked only when the
            // executor runs.
            var normalized = Math.Clamp(value, 0, 3);

            // Equal values skip the write, so typing 9 when 3 is already stored changes nothing.
            if (channelIndex == normalized)
                return;

            channelIndex = normalized;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ChannelIndex",
                normalized);
        }
    }

    [Category("Подсказка")]
    [DisplayName("BGR")]
    [ReadOnly(true)]
    public string BgrChannels =>
        "0 = синий, 1 = зелёный, 2 = красный";

    [Category("Подсказка")]
    [DisplayName("HSV")]
    [ReadOnly(true)]
    public string HsvChannels =>
        "0 = тон, 1 = насыщенность, 2 = яркость";

    [Category("Подсказка")]
    [DisplayName("BGRA")]
    [ReadOnly(true)]
    public string BgraChannels =>
        "0 = B, 1 = G, 2 = R, 3 = Alpha";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Shows Order plus one, so a block with Order 0 displays as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
