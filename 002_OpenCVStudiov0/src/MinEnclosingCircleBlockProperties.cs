using OpenCvSharp;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only grid view for the MinEnclosingCircle block. It has no parameters, so the project
/// manager is only null-checked.
/// Describes the minimum enclosing circle block. It has no settings.
/// </summary>
public sealed partial class MinEnclosingCircleBlockProperties
{
    private readonly ProjectBlock block;

    public MinEnclosingCircleBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        ArgumentNullException.ThrowIfNull(projectManager);

        this.block =
            block ?? throw new ArgumentNullException(
                nameof(block));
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
