/*
 * Exposes the ArcLength block's "Closed" flag as an editable property together with read-only
 * block details. The flag is read once in the constructor, defaulting to true, and is written back
 * to the ProjectManager only when it changes.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ArcLengthBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copy of the stored flag. The getter returns it, and only the setter updates it.
    /// </summary>
    private bool closed;

    public ArcLengthBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        closed = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Closed",
            true);
    }

    [Category("Расчёт")]
    [DisplayName("Замкнутый контур")]
    [Description("Если включено, OpenCV добавляет расстояние между последней и первой точкой контура. " +
                 "Для обычных контуров FindContours параметр рекомендуется оставлять включённым.")]
    public bool Closed
    {
        get => closed;

        set
        {
            // Re-selecting the current value returns early, and nothing is written to the project.
            if (closed == value)
            {
                return;
            }

            closed = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Closed",
                value);
        }
    }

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
