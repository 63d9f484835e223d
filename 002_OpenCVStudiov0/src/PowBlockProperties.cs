/*
 * Wraps one block for a property grid. The constructor reads the stored Power value through
 * ProjectManager, with 1.0 as the default. The setter clamps the value, caches it and writes it
 * back, so the grid and the saved project share one value held in the block's parameter list. The
 * remaining properties are read-only views of the block itself.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Предоставляет настраиваемые параметры блока Pow
/// для отображения в PropertyGrid.
/// Settings for raising each pixel to a power.
/// </summary>
public sealed partial class PowBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double power;

    public PowBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));
        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // If the stored text is missing or fails to parse, GetBlockParameter returns the 1.0
        // default; a loaded value is not clamped here.
        power = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Power",
            1.0);
    }

    [Category("Параметры")]
    [DisplayName("Степень")]
    [Description("Степень возведения значения пикселя.")]
    public double Power
    {
        get => power;
        set
        {
            const double minimum = 0.01;
            const double maximum = 5.0;

            // Out-of-range input is clamped rather than rejected, e.g. 7 becomes 5.0 and 0 becomes
            // 0.01.
            double normalizedValue = Math.Clamp(value, minimum, maximum);

            // Skipping an unchanged value avoids SetBlockParameter, which would mark the project
            // modified and raise ProjectChanged even for the same number.
            if (Math.Abs(power - normalizedValue) < double.Epsilon)
                return;

            power = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Power",
                normalizedValue);
        }
    }

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description =>
        "Возводит значения пикселей в заданную степень.";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
