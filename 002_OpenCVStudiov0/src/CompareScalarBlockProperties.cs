/*
 * Holds the scalar comparison block's settings for the property grid. Operation and Value are read
 * at construction, with defaults Greater and 128.0, and each change is written back to the block's
 * parameters.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Represents a project-backed settings object for the scalar comparison block.
/// Instances of this class are edited by the Properties panel.
/// </summary>
public sealed partial class CompareScalarBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private CompareOperation operation;
    private double value;

    public CompareScalarBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.block = block
            ?? throw new ArgumentNullException(nameof(block));

        operation = projectManager.GetBlockParameter(
            block.Id,
            "Operation",
            CompareOperation.Greater);

        value = projectManager.GetBlockParameter(
            block.Id,
            "Value",
            128.0);
    }

    [Category("Сравнение")]
    [DisplayName("Операция")]
    public CompareOperation Operation
    {
        get => operation;
        set
        {
            // The cached field is updated before the project write, and each assignment is stored
            // even when unchanged.
            operation = value;

            projectManager.SetBlockParameter(
                block.Id,
                "Operation",
                value);
        }
    }

    [Category("Сравнение")]
    [DisplayName("Значение")]
    public double Value
    {
        get => this.value;
        set
        {
            // this.value names the field because the setter's implicit value parameter shadows it;
            // any double is stored without a range check.
            this.value = value;

            projectManager.SetBlockParameter(
                block.Id,
                "Value",
                value);
        }
    }

    /// <summary>
    /// Read-only in the grid; returns the block's current name on each read.
    /// </summary>
    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
