/*
 * Shows the SubtractScalar block's one number in a property grid and keeps it in step with the
 * project. The constructor reads the stored "Value" parameter once into a field, with 0.0 as the
 * default. After that, the getter returns the field, and the setter clamps the value, compares it
 * with the field, and writes it back through ProjectManager.SetBlockParameter, so the field and
 * the project parameter change together. The other properties are read-only views of the block's
 * name, type and position.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Типизированное представление параметров блока SubtractScalar для PropertyGrid.
///
/// Класс не хранит состояние отдельно от ProjectManager.
/// Каждое изменение свойства немедленно записывается в параметры блока текущего проекта.
/// </summary>
public sealed class SubtractScalarBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;
    private double value;

    public SubtractScalarBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // The value is read only here, so the getter reports the cached field rather than going
        // back to the project on each call.
        value = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Value",
            0.0);
    }

    [Category("Параметры")]
    [DisplayName("Значение")]
    [Description("Значение, вычитаемое из каждого пикселя.")]
    public double Value
    {
        get => value;
        set
        {
            // Out-of-range input is clamped, not rejected: 300 becomes 255 and -400 becomes -255.
            double normalized = Math.Clamp(
                value,
                -255.0,
                255.0);

            // Skips the project write when the clamped value equals the current one, for example
            // entering 300 while 255 is already stored.
            if (Math.Abs(this.value - normalized) < double.Epsilon)
                return;

            this.value = normalized;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Value",
                normalized);
        }
    }

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description
        => "Вычитает постоянное значение из изображения.";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName
        => projectBlock.Name ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType
        => projectBlock.BlockType ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position
        => projectBlock.Order + 1;
}
