/*
 * Exposes the bilateral filter settings of one project block as editable properties for a property
 * grid. The constructor reads each stored parameter once into a field, using the same default
 * values as the executor. Every setter validates the value, updates the field and writes it back
 * through the project manager under the same key the executor reads. The read-only block
 * properties mirror the project block directly.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class BilateralFilterBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private int diameter;
    private double sigmaColor;
    private double sigmaSpace;
    private RotateBorderMode borderMode;

    public BilateralFilterBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        // The defaults 9, 75.0, 75.0 and Reflect101 must stay equal to those in
        // BilateralFilterExecutor. Otherwise a block with no stored value would show different
        // settings from the ones actually applied.
        diameter = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Diameter",
            9);

        sigmaColor = projectManager.GetBlockParameter(
            projectBlock.Id,
            "SigmaColor",
            75.0);

        sigmaSpace = projectManager.GetBlockParameter(
            projectBlock.Id,
            "SigmaSpace",
            75.0);

        borderMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);
    }

    [Category("Фильтр")]
    [DisplayName("Диаметр")]
    [Description("Размер области фильтра.")]
    public int Diameter
    {
        get => diameter;
        set
        {
            // Accepts 1 to 255 inclusive. An out-of-range value throws before the field or the
            // stored parameter changes, so both keep the previous value.
            if (value < 1 || value > 255)
                throw new ArgumentOutOfRangeException(nameof(value));

            diameter = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Diameter", value);
        }
    }

    [Category("Фильтр")]
    [DisplayName("Sigma Color")]
    [Description("Степень сглаживания по цвету.")]
    public double SigmaColor
    {
        get => sigmaColor;
        set
        {
            // Zero is accepted and negative values throw; SigmaSpace follows the same rule.
            if (value < 0)
                throw new ArgumentOutOfRangeException(nameof(value));

            sigmaColor = value;
            projectManager.SetBlockParameter(projectBlock.Id, "SigmaColor", value);
        }
    }

    [Category("Фильтр")]
    [DisplayName("Sigma Space")]
    [Description("Степень сглаживания по расстоянию.")]
    public double SigmaSpace
    {
        get => sigmaSpace;
        set
        {
            if (value < 0)
                throw new ArgumentOutOfRangeException(nameof(value));

            sigmaSpace = value;
            projectManager.SetBlockParameter(projectBlock.Id, "SigmaSpace", value);
        }
    }

    [Category("Границы")]
    [DisplayName("Обработка границ")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set
        {
            // Any enum value is stored without a check. The executor maps values it does not know
            // to Reflect101.
            borderMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "BorderMode", value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Shows Order plus one, so a block with Order 0 appears as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
