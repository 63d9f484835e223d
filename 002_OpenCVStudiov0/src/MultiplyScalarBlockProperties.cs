/*
 * Exposes a brightness multiplier for one block in a property grid. The stored value is read once
 * in the constructor, and every accepted change is written back through the project manager. The
 * remaining properties are read-only text and numbers taken from the block.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class MultiplyScalarBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double scale;

    public MultiplyScalarBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // The stored value is taken as it is, so a project that holds a value outside 0..10 shows
        // it unchanged until the property is set.
        scale = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Scale",
            1.0);
    }

    [Category("Параметры")]
    [DisplayName("Коэффициент")]
    [Description(
        "Множитель яркости изображения.")]
    public double Scale
    {
        get => scale;
        set
        {
            // Input is clamped to 0..10, so 12 becomes 10 and -1 becomes 0. A value equal to the
            // current one returns without writing the parameter.
            var normalizedValue =
                Math.Clamp(
                    value,
                    0.0,
                    10.0);

            if (Math.Abs(scale - normalizedValue) <
                double.Epsilon)
            {
                return;
            }

            scale = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Scale",
                normalizedValue);
        }
    }

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description =>
        "Умножает значения пикселей на коэффициент.";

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

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position =>
        projectBlock.Order + 1;
}
