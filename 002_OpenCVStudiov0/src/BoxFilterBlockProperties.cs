/*
 * Exposes the BoxFilter kernel size, normalisation flag and border mode to the property grid. The
 * constructor caches each stored value, read by block Id with defaults of 3, 3, true and Default.
 * These match the DefaultValue attributes and the executor's defaults. Setters write to the
 * manager only when the value actually changes. Unlike the blur wrapper, out-of-range kernel sizes
 * are corrected rather than rejected.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока BoxFilter. Каждый параметр сохраняется сразу в ProjectBlock.
/// </summary>
public sealed partial class BoxFilterBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private int kernelWidth;
    private int kernelHeight;
    private bool normalize;
    private BoxFilterBorderMode borderMode;

    public BoxFilterBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        kernelWidth =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelWidth",
                3);

        kernelHeight =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelHeight",
                3);

        normalize =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Normalize",
                true);

        borderMode =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                BoxFilterBorderMode.Default);
    }

    [Category("Размер ядра")]
    [DisplayName("Ширина")]
    [Description("Ширина прямоугольного окна фильтра. Допускаются чётные и нечётные значения.")]
    [DefaultValue(3)]
    public int KernelWidth
    {
        get => kernelWidth;
        set
        {
            // Clamping instead of throwing turns a typed 0 into 1 and 1500 into 999, and any even
            // size is kept. The 1..999 range is the same one the executor enforces, so a value set
            // here always passes its check.
            int correctedValue = Math.Clamp(value, 1, 999);

            // The comparison uses the clamped value, so entering 1500 while the width is already
            // 999 writes nothing and the getter keeps returning 999.
            if (kernelWidth == correctedValue)
            {
                return;
            }

            kernelWidth = correctedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelWidth",
                correctedValue);
        }
    }

    [Category("Размер ядра")]
    [DisplayName("Высота")]
    [Description("Высота прямоугольного окна фильтра. Допускаются чётные и нечётные значения.")]
    [DefaultValue(3)]
    public int KernelHeight
    {
        get => kernelHeight;
        set
        {
            int correctedValue = Math.Clamp(value, 1, 999);

            if (kernelHeight == correctedValue)
            {
                return;
            }

            kernelHeight = correctedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelHeight",
                correctedValue);
        }
    }

    [Category("Параметры")]
    [DisplayName("Нормализация")]
    [Description("True — вычисляется среднее значение. False — вычисляется сумма значений внутри окна.")]
    [DefaultValue(true)]
    public bool Normalize
    {
        get => normalize;
        set
        {
            if (normalize == value)
            {
                return;
            }

            normalize = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Normalize",
                value);
        }
    }

    /// <summary>
    /// The value is stored as the enum member. The executor maps it to an OpenCV border type and
    /// throws for any value outside the five known members.
    /// </summary>
    [Category("Параметры")]
    [DisplayName("Обработка границ")]
    [Description("Способ получения недостающих пикселей около краёв изображения.")]
    [DefaultValue(BoxFilterBorderMode.Default)]
    public BoxFilterBorderMode BorderMode
    {
        get => borderMode;
        set
        {
            if (borderMode == value)
            {
                return;
            }

            borderMode = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                value);
        }
    }

    /// <summary>
    /// This is computed from the cached flag on each read, so it follows Normalize without being
    /// stored separately.
    /// </summary>
    [Category("Подсказка")]
    [DisplayName("Режим")]
    [ReadOnly(true)]
    public string OperationMode =>
        normalize
            ? "Среднее значение"
            : "Сумма значений";

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Order + 1 gives a one-based position.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
