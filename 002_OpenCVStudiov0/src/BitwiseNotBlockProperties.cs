/*
 * Describes the NOT block in a property grid. It shows two fixed lines about the operation and
 * three read-only fields mirrored from the project block. There are no editable parameters, and
 * the manager is checked for null but not kept.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока побитовой инверсии BitwiseNot.
/// Блок выполняет операцию c[i] = ~a[i] для каждого пикселя, канала и бита.
/// Read-only документация блока BitwiseNot.
/// </summary>
public sealed partial class BitwiseNotBlockProperties
{
    private readonly ProjectBlock projectBlock;

    public BitwiseNotBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
    {
        ArgumentNullException.ThrowIfNull(projectManager);

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    [Category("Информация")]
    [DisplayName("Операция")]
    [ReadOnly(true)]
    public string Operation => "Cv2.BitwiseNot";

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description => "Инвертирует каждый пиксель изображения.";

    /// <summary>
    /// A null name or type is shown as an empty string rather than null.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType ?? string.Empty;

    /// <summary>
    /// Shows Order plus one, so Order 0 appears as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
