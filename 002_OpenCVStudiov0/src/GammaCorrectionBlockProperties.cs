/*
 * Edit model for a gamma-correction block. The gamma factor is loaded once from the project with
 * 1.0 as default, cached in a field and written back only when a validated new value differs.
 * Name, type and position are read live from the block.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры блока гамма-коррекции.
/// </summary>
public sealed class GammaCorrectionBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double gamma;

    /// <summary>
    /// Создаёт интерфейс параметров блока GammaCorrection.
    /// </summary>
    public GammaCorrectionBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock ??
                            throw new ArgumentNullException(nameof(projectBlock));

        // Loaded without range checking; only values entered through the setter are validated.
        gamma = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Gamma",
            1.0);
    }

    /// <summary>
    /// Коэффициент гамма-коррекции.
    /// 1.0 — без изменений; больше 1.0 — осветление; меньше 1.0 — затемнение.
    /// </summary>
    [Category("Коррекция")]
    [DisplayName("Гамма")]
    [Description("Коэффициент гамма-коррекции. 1,0 — без изменений; больше 1 — осветление; меньше 1 — затемнение.")]
    public double Gamma
    {
        get => gamma;

        set
        {
            ValidateGamma(value);

            // Comparing against double.Epsilon, the smallest positive double, skips the write only
            // for equal values.
            if (Math.Abs(gamma - value) < double.Epsilon)
                return;

            gamma = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Gamma", value);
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

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    private static void ValidateGamma(double value)
    {
        // Accepts 0.01 to 10.0 inclusive and rejects NaN and infinities; the executor applies the
        // same bounds, so a value that passes here also passes there.
        if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.01 || value > 10.0)
            throw new ArgumentOutOfRangeException(nameof(value), value,
                "Гамма должна находиться в диапазоне от 0,01 до 10,0.");
    }
}
