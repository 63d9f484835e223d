/*
 * Shows the Transpose block's name and type as read-only rows in a property grid; nothing is read
 * from or written to the block's parameters.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Типизированное представление параметров блока Transpose.
/// Данный блок не имеет настраиваемых параметров.
/// </summary>
public sealed class TransposeBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    public TransposeBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.block = block
            ?? throw new ArgumentNullException(nameof(block));
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string Name => block.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => block.BlockType;
}
