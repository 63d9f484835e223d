/*
 * Holds the InRange block's eight editable bounds, two per channel for up to four channels, and
 * shows them through System.ComponentModel attributes. The constructor loads each bound from the
 * project, with 0 as the default for lower bounds and 255 for upper bounds. Each setter goes
 * through SetRangeValue, which clamps the value, skips it when unchanged and writes it back under
 * the same key that InRangeExecutor reads. The hint and block properties are read-only and store
 * nothing.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока InRange.
///
/// До четырёх каналов изображения. Для BGR каналы соответствуют B, G, R,
/// для HSV — H, S, V, для серого — Gray. Результат — бинарная маска 0/255.
/// </summary>
public sealed class InRangeBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// The backing fields hold the last value loaded or set, so the getters never query the
    /// project.
    /// </summary>
    private double lower0;
    private double lower1;
    private double lower2;
    private double lower3;
    private double upper0;
    private double upper1;
    private double upper2;
    private double upper3;

    public InRangeBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        // With the defaults 0 and 255, every 8-bit value lies inside the range, so a new block
        // turns an 8-bit image into an all-255 mask.
        lower0 = projectManager.GetBlockParameter(projectBlock.Id, "Lower0", 0d);
        lower1 = projectManager.GetBlockParameter(projectBlock.Id, "Lower1", 0d);
        lower2 = projectManager.GetBlockParameter(projectBlock.Id, "Lower2", 0d);
        lower3 = projectManager.GetBlockParameter(projectBlock.Id, "Lower3", 0d);

        upper0 = projectManager.GetBlockParameter(projectBlock.Id, "Upper0", 255d);
        upper1 = projectManager.GetBlockParameter(projectBlock.Id, "Upper1", 255d);
        upper2 = projectManager.GetBlockParameter(projectBlock.Id, "Upper2", 255d);
        upper3 = projectManager.GetBlockParameter(projectBlock.Id, "Upper3", 255d);
    }

    /// <summary>
    /// The parameter name string each setter passes must equal the key InRangeExecutor reads, or
    /// the stored value would never reach the executor.
    /// </summary>
    [Category("Канал 0")]
    [DisplayName("Нижняя граница")]
    [Description("Минимальное допустимое значение канала 0. B для BGR, H для HSV, Gray для серого.")]
    [DefaultValue(0d)]
    public double Lower0
    {
        get => lower0;
        set => SetRangeValue(ref lower0, value, "Lower0");
    }

    [Category("Канал 0")]
    [DisplayName("Верхняя граница")]
    [Description("Максимальное допустимое значение канала 0.")]
    [DefaultValue(255d)]
    public double Upper0
    {
        get => upper0;
        set => SetRangeValue(ref upper0, value, "Upper0");
    }

    [Category("Канал 1")]
    [DisplayName("Нижняя граница")]
    [Description("Минимальное допустимое значение канала 1. G для BGR, S для HSV.")]
    [DefaultValue(0d)]
    public double Lower1
    {
        get => lower1;
        set => SetRangeValue(ref lower1, value, "Lower1");
    }

    [Category("Канал 1")]
    [DisplayName("Верхняя граница")]
    [Description("Максимальное допустимое значение канала 1.")]
    [DefaultValue(255d)]
    public double Upper1
    {
        get => upper1;
        set => SetRangeValue(ref upper1, value, "Upper1");
    }

    [Category("Канал 2")]
    [DisplayName("Нижняя граница")]
    [Description("Минимальное допустимое значение канала 2. R для BGR, V для HSV.")]
    [DefaultValue(0d)]
    public double Lower2
    {
        get => lower2;
        set => SetRangeValue(ref lower2, value, "Lower2");
    }

    [Category("Канал 2")]
    [DisplayName("Верхняя граница")]
    [Description("Максимальное допустимое значение канала 2.")]
    [DefaultValue(255d)]
    public double Upper2
    {
        get => upper2;
        set => SetRangeValue(ref upper2, value, "Upper2");
    }

    [Category("Канал 3")]
    [DisplayName("Нижняя граница")]
    [Description("Минимальное допустимое значение канала 3. Обычно используется для Alpha.")]
    [DefaultValue(0d)]
    public double Lower3
    {
        get => lower3;
        set => SetRangeValue(ref lower3, value, "Lower3");
    }

    [Category("Канал 3")]
    [DisplayName("Верхняя граница")]
    [Description("Максимальное допустимое значение канала 3.")]
    [DefaultValue(255d)]
    public double Upper3
    {
        get => upper3;
        set => SetRangeValue(ref upper3, value, "Upper3");
    }

    [Category("Подсказка")]
    [DisplayName("BGR")]
    [ReadOnly(true)]
    public string BgrHint => "Канал 0 = B, канал 1 = G, канал 2 = R";

    [Category("Подсказка")]
    [DisplayName("HSV")]
    [ReadOnly(true)]
    public string HsvHint => "Канал 0 = H, канал 1 = S, канал 2 = V";

    [Category("Подсказка")]
    [DisplayName("Результат")]
    [ReadOnly(true)]
    public string ResultHint => "Бинарная маска CV_8UC1: 0 или 255";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Order is counted from zero, so Order 0 is shown as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    /// <summary>
    /// Clamps, compares and persists one bound. Nothing here checks that the lower bound stays at
    /// or below the upper bound; a reversed pair is stored, and InRangeExecutor rejects it when the
    /// block runs.
    /// </summary>
    private void SetRangeValue(
        ref double field,
        double value,
        string parameterName)
    {
        // Example: 2,500,000 is stored as 1,000,000 and -3,000,000 as -1,000,000. The clamped
        // value, not the entered one, is both kept and persisted.
        double normalized = Math.Clamp(value, -1000000d, 1000000d);

        // Comparing against double.Epsilon amounts to exact equality, so entering the stored value
        // again, say 255 over 255, writes nothing to the project.
        if (Math.Abs(field - normalized) < double.Epsilon)
        {
            return;
        }

        // The field takes the clamped value, so reading the property afterwards returns that value
        // rather than the number entered.
        field = normalized;

        projectManager.SetBlockParameter(
            projectBlock.Id,
            parameterName,
            normalized);
    }
}
