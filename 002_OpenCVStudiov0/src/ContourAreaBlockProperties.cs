using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Property-grid model for the ContourArea block. It mirrors the saved "Oriented" parameter and
/// writes every change back through the project manager.
/// When Oriented is on, an area's sign follows the direction of the contour's points, so negative
/// areas can appear.
/// </summary>
public sealed partial class ContourAreaBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private bool oriented;

    public ContourAreaBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // The default false must stay equal to the default in ContourAreaExecutor, or the panel
        // and the run would disagree for a block without a saved value.
        oriented = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Oriented",
            false);
    }

    [Category("Расчёт")]
    [DisplayName("Ориентированная площадь")]
    [Description(
        "Если выключено, площадь всегда положительная. " +
        "Если включено, знак площади зависит от направления точек контура.")]
    public bool Oriented
    {
        get => oriented;

        set
        {
            // Assigning the current value again does not touch the project, so no save is
            // triggered.
            if (oriented == value)
            {
                return;
            }

            oriented = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Oriented",
                value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Order is zero-based, while the panel shows a one-based position. Order 0 is shown as 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
