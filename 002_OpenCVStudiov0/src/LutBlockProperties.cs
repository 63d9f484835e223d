/*
 * Editable model for the LUT block's mode, gamma and threshold. The constructor loads them with
 * the defaults Identity, 1.0 and 128, under the keys LutExecutor reads. Each setter persists every
 * assignment, changed or not, after normalising gamma and threshold.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока Lut.
/// Управляет режимом применения таблицы преобразования яркости.
/// Settings for the LUT block. Only the field that matches Mode has an effect.
/// </summary>
public sealed partial class LutBlockProperties
{
    private readonly ProjectManager projectManager;

    private readonly ProjectBlock block;

    private LutMode mode;

    private double gamma;

    private int threshold;

    public LutBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager =
            projectManager ??
            throw new ArgumentNullException(nameof(projectManager));

        this.block =
            block ??
            throw new ArgumentNullException(nameof(block));

        mode =
            projectManager.GetBlockParameter(
                block.Id,
                "Mode",
                LutMode.Identity);

        gamma =
            projectManager.GetBlockParameter(
                block.Id,
                "Gamma",
                1.0d);

        threshold =
            projectManager.GetBlockParameter(
                block.Id,
                "Threshold",
                128);
    }

    [Category("LUT")]
    [DisplayName("Режим")]
    public LutMode Mode
    {
        get => mode;

        set
        {
            // The mode is stored without a range check. In LutExecutor, a value with no case of
            // its own falls to the default branch and is treated as identity.
            mode = value;

            projectManager.SetBlockParameter(
                block.Id,
                "Mode",
                value);
        }
    }

    [Category("LUT")]
    [DisplayName("Гамма")]
    [Description("Коэффициент гамма-коррекции.")]
    public double Gamma
    {
        get => gamma;

        set
        {
            // Gamma has a floor of 0.01, so 0 or -2 is stored as 0.01; there is no upper limit.
            gamma = Math.Max(0.01d, value);

            projectManager.SetBlockParameter(
                block.Id,
                "Gamma",
                gamma);
        }
    }

    [Category("LUT")]
    [DisplayName("Порог")]
    public int Threshold
    {
        get => threshold;

        set
        {
            // Example: 300 is stored as 255 and -5 as 0, which matches the table's index range.
            threshold = Math.Clamp(value, 0, 255);

            projectManager.SetBlockParameter(
                block.Id,
                "Threshold",
                threshold);
        }
    }

    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
