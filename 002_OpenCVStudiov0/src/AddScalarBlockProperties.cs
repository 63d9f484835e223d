/*
 * Exposes the AddScalar block's stored "Value" parameter as an editable property, alongside
 * read-only block details, all marked with Category and DisplayName attributes for display. The
 * constructor caches the stored value. The setter clamps new input and writes it to the
 * ProjectManager only when it differs from the cache.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class AddScalarBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copy of the stored parameter, read once in the constructor and afterwards updated
    /// only by the setter.
    /// </summary>
    private double value;

    public AddScalarBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        value = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Value",
            0.0);
    }

    [Category("Параметры")]
    [DisplayName("Значение")]
    [Description("Значение, добавляемое к каждому пикселю.")]
    public double Value
    {
        get => value;

        set
        {
            // Input is limited to -255..255, so 300 becomes 255 and -400 becomes -255. Inside the
            // setter, value is the incoming argument, so the field has to be reached through
            // this.value.
            double normalizedValue =
                Math.Clamp(value, -255.0, 255.0);

            // A difference smaller than double.Epsilon counts as no change, and the write to the
            // project is skipped.
            if (Math.Abs(this.value - normalizedValue) < double.Epsilon)
            {
                return;
            }

            this.value = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Value",
                normalizedValue);
        }
    }

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description =>
        "Добавляет постоянное значение к изображению.";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName =>
        projectBlock.Name ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType =>
        projectBlock.BlockType ?? string.Empty;

    /// <summary>
    /// Order is zero-based, so the first block is shown as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position =>
        projectBlock.Order + 1;
}
