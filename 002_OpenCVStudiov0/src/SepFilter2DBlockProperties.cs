/*
 * Shows the kernel choice of one SepFilter2D block in a PropertyGrid. It loads the choice from
 * ProjectManager with Identity as the default and writes it back under the key Kernel, which
 * SepFilter2DExecutor reads.
 */
namespace OpenCVStudio_v0;

using System;
using System.ComponentModel;

/// <summary>
/// Настройки блока разделяемого фильтра SepFilter2D.
/// </summary>
public sealed class SepFilter2DBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private SepFilterKernel kernel;

    public SepFilter2DBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.block = block
            ?? throw new ArgumentNullException(nameof(block));

        kernel = projectManager.GetBlockParameter(
            block.Id,
            "Kernel",
            SepFilterKernel.Identity);
    }

    [Category("Фильтр")]
    [DisplayName("Ядро")]
    public SepFilterKernel Kernel
    {
        get => kernel;
        set
        {
            // There is no validation or equality check: every assignment is written to the
            // project, even when the value has not changed.
            kernel = value;
            projectManager.SetBlockParameter(
                block.Id,
                "Kernel",
                value);
        }
    }

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
