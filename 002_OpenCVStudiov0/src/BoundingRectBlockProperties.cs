/*
 * Gives the property grid a read-only view of a BoundingRect block: its name, type, one-based
 * position and a fixed description. Nothing here can be edited.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Отображает информацию о параметрах блока BoundingRect в PropertyGrid.
/// </summary>
public sealed partial class BoundingRectBlockProperties
{
    private readonly ProjectBlock projectBlock;

    public BoundingRectBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        // The manager is null-checked but not stored, because nothing here reads or writes block
        // parameters.
        ArgumentNullException.ThrowIfNull(projectManager);

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;    
    
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    [Category("Результат")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    [Description(
        "Для каждого входного контура вычисляется обычный прямоугольник, " +
        "параллельный осям изображения.")]
    public string Description =>
        "Вычисление ограничивающих прямоугольников";
}
