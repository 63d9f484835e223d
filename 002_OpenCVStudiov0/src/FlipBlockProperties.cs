/*
 * Edit model for a Flip block's single setting, the flip direction, plus read-only block details.
 * The mode is read from the project once in the constructor, with Horizontal as default, and
 * cached in a field. The setter validates the value, updates the cache and writes to the project
 * only when the value actually changes.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры блока зеркального отображения изображения.
/// </summary>
public sealed class FlipBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private ImageFlipMode mode;

    /// <summary>
    /// Создаёт интерфейс параметров блока отражения.
    /// </summary>
    public FlipBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock ??
                            throw new ArgumentNullException(nameof(projectBlock));

        // The stored value is taken as is here; only the setter checks it against the enum.
        mode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Mode",
            ImageFlipMode.Horizontal);
    }

    /// <summary>
    /// Направление отражения.
    /// </summary>
    [Category("Отражение")]
    [DisplayName("Направление")]
    [Description("Horizontal — отражение слева направо. Vertical — отражение сверху вниз. Both — отражение по обеим осям.")]
    public ImageFlipMode Mode
    {
        get => mode;

        set
        {
            // Enum.IsDefined rejects numeric values with no named member, such as a cast from an
            // arbitrary int, before anything is cached or saved.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(nameof(value), value,
                    "Неизвестное направление отражения.");

            // Skipping equal values avoids a redundant project write.
            if (mode == value)
                return;

            mode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Mode", value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [Description("Название блока в конвейере обработки.")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [Description("Внутренний идентификатор типа блока.")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [Description("Позиция блока в конвейере обработки.")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
