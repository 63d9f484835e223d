/*
 * Read-only description of a FitEllipse block for a property grid: two fixed facts about the
 * calculation plus the block's name, type and position, read live from the ProjectBlock. No
 * parameter is read or written, and no property has a setter.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры и информация блока FitEllipse.
/// </summary>
public sealed class FitEllipseBlockProperties
{
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Создаёт представление параметров блока FitEllipse.
    /// </summary>
    public FitEllipseBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        ArgumentNullException.ThrowIfNull(projectManager);
        this.projectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));
    }

    [Category("Расчёт")]
    [DisplayName("Метод")]
    [Description("Аппроксимирует каждый контур эллипсом. Контур должен содержать не менее пяти точек.")]
    [ReadOnly(true)]
    public string Method => "Cv2.FitEllipse";

    /// <summary>
    /// Matches the five-point check in FitEllipseExecutor.CalculateEllipse; the number here is only
    /// displayed, so changing it alters no calculation.
    /// </summary>
    [Category("Расчёт")]
    [DisplayName("Минимум точек")]
    [Description("Минимальное количество точек контура, необходимое для расчёта эллипса.")]
    [ReadOnly(true)]
    public int MinimumPointCount => 5;

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Displays Order shifted by one, so Order 0 appears as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
