/*
 * Exposes the Alpha and Beta parameters of the ConvertScaleAbs block in a property grid. Values
 * are loaded in the constructor and clamped and written back by the setters. Two read-only rows
 * describe the formula and the 8-bit result depth. Keys and defaults match those
 * ConvertScaleAbsExecutor reads.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ConvertScaleAbsBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double alpha;
    private double beta;

    public ConvertScaleAbsBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // Loaded values are not clamped here; the executor validates them instead.
        alpha = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Alpha",
            1.0);

        beta = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Beta",
            0.0);
    }

    [Category("Параметры")]
    [DisplayName("Alpha")]
    [Description(
        "Коэффициент масштаба значений пикселей. " +
        "Значение 1,0 оставляет исходный масштаб.")]
    [DefaultValue(1.0)]
    public double Alpha
    {
        get => alpha;

        set
        {
            // Alpha is kept in [0, 100]. Entering 150 stores 100 and entering -2 stores 0, which
            // also keeps the grid clear of the executor's negative-alpha error.
            double normalizedValue = Math.Clamp(value, 0.0, 100.0);

            // An unchanged value returns without writing to the project.
            if (Math.Abs(alpha - normalizedValue) < double.Epsilon)
            {
                return;
            }

            alpha = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Alpha",
                normalizedValue);
        }
    }

    [Category("Параметры")]
    [DisplayName("Beta")]
    [Description(
        "Смещение, добавляемое к значениям пикселей после умножения на Alpha.")]
    [DefaultValue(0.0)]
    public double Beta
    {
        get => beta;

        set
        {
            // Beta is kept in [-10000, 10000]; entering 20000 stores 10000.
            double normalizedValue = Math.Clamp(value, -10000.0, 10000.0);

            if (Math.Abs(beta - normalizedValue) < double.Epsilon)
            {
                return;
            }

            beta = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Beta",
                normalizedValue);
        }
    }

    /// <summary>
    /// Fixed text, not computed from the current parameters.
    /// </summary>
    [Category("Результат")]
    [DisplayName("Формула")]
    [ReadOnly(true)]
    public string Formula => "|Пиксель × Alpha + Beta|";

    /// <summary>
    /// Always CV_8U because ConvertScaleAbs saturates its output to 8 bits.
    /// </summary>
    [Category("Результат")]
    [DisplayName("Глубина")]
    [ReadOnly(true)]
    public string ResultDepth => "CV_8U";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Order plus one, so Order 0 shows as 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
