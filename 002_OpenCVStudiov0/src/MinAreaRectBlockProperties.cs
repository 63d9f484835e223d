using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only grid view for the MinAreaRect block. The project manager is null-checked but not kept,
/// because this block has no parameters.
/// Describes the minimum-area rectangle block. It has no editable settings.
/// </summary>
public sealed partial class MinAreaRectBlockProperties
{
    private readonly ProjectBlock projectBlock;

    public MinAreaRectBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        ArgumentNullException.ThrowIfNull(projectManager);

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(
                nameof(projectBlock));
    }

    [Category("Расчёт")]
    [DisplayName("Метод")]
    [Description(
        "Вычисляет минимальный по площади повёрнутый прямоугольник для каждого контура.")]
    [ReadOnly(true)]
    public string Method =>
        "Cv2.MinAreaRect";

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

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position =>
        projectBlock.Order + 1;
}
