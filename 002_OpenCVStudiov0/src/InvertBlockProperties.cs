/*
 * Read-only display model for the invert block. It keeps only the block and shows its name, type
 * and position, so there is nothing to persist.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока инверсии.
///
/// Блок не имеет настраиваемых параметров:
/// он всегда создаёт поразрядное отрицание входного изображения.
/// </summary>
public sealed class InvertBlockProperties
{
    private readonly ProjectBlock projectBlock;

    public InvertBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        // The project manager is null-checked but not kept, because no property here reads or
        // writes a parameter.
        ArgumentNullException.ThrowIfNull(projectManager);

        this.projectBlock =
            projectBlock ??
            throw new ArgumentNullException(nameof(projectBlock));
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

    /// <summary>
    /// Order 0 is shown as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [Description("Позиция блока в конвейере обработки.")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
