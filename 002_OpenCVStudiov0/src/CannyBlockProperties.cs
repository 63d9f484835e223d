using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Represents a project-backed settings object for the Canny edge-detection block.
/// Instances of this class are edited by the Properties panel.
/// </summary>
public sealed partial class CannyBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double threshold1;
    private double threshold2;
    private int apertureSize;
    private bool l2Gradient;

    /// <summary>
    /// Initializes the property wrapper from project block parameters.
    /// </summary>
    /// <param name="projectManager">Project manager used for parameter access.</param>
    /// <param name="projectBlock">Project block being edited.</param>
    public CannyBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        threshold1 = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Threshold1",
            50.0);

        threshold2 = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Threshold2",
            150.0);

        // Aperture defaults to 3, the smallest size both this wrapper and the executor accept.
        apertureSize = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ApertureSize",
            3);

        l2Gradient = projectManager.GetBlockParameter(
            projectBlock.Id,
            "L2Gradient",
            false);
    }

    /// <summary>
    /// Gets or sets the lower hysteresis threshold.
    /// </summary>
    [Category("Пороги")]
    [DisplayName("Нижний порог")]
    [Description("Слабые границы ниже этого значения отбрасываются.")]
    public double Threshold1
    {
        get => threshold1;

        set
        {
            ValidateThreshold(value, "Нижний порог");

            // Equality is checked before the threshold2 adjustment, so setting the same lower
            // value never moves the upper one.
            if (Math.Abs(threshold1 - value) < double.Epsilon)
            {
                return;
            }

            threshold1 = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Threshold1",
                value);

            // Raising the lower threshold drags the upper one along to keep threshold2 >
            // threshold1; with threshold1 set to 200 and threshold2 at 150, threshold2 becomes
            // 201.
            if (threshold2 <= threshold1)
            {
                // Kept within the range ValidateThreshold enforces for direct edits, so a lower
                // threshold of 10000 gives an upper one of 10000, which the executor accepts.
                threshold2 = Math.Min(threshold1 + 1.0, 10000.0);

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Threshold2",
                    threshold2);
            }
        }
    }

    /// <summary>
    /// Gets or sets the upper hysteresis threshold.
    /// </summary>
    [Category("Пороги")]
    [DisplayName("Верхний порог")]
    [Description("Границы выше этого значения считаются надёжными.")]
    public double Threshold2
    {
        get => threshold2;

        set
        {
            ValidateThreshold(value, "Верхний порог");

            // The upper setter rejects instead of adjusting, so the lower threshold must be
            // lowered first when moving both down.
            if (value <= threshold1)
            {
                throw new ArgumentException(
                    "Верхний порог должен быть больше нижнего.");
            }

            // Ordering check comes first, so even an unchanged value throws if the stored pair is
            // already out of order.
            if (Math.Abs(threshold2 - value) < double.Epsilon)
            {
                return;
            }

            threshold2 = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Threshold2",
                value);
        }
    }

    /// <summary>
    /// Gets or sets the Sobel aperture size used internally by Canny.
    /// </summary>
    [Category("Алгоритм")]
    [DisplayName("Размер Sobel")]
    [Description("Допустимы значения 3, 5 или 7.")]
    public int ApertureSize
    {
        get => apertureSize;

        set
        {
            ValidateApertureSize(value);

            if (apertureSize == value)
            {
                return;
            }

            apertureSize = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ApertureSize",
                value);
        }
    }

    /// <summary>
    /// Gets or sets whether the more precise L2 gradient equation is used.
    /// </summary>
    [Category("Алгоритм")]
    [DisplayName("Точный градиент L2")]
    [Description("Использует более точный расчёт величины градиента.")]
    public bool L2Gradient
    {
        get => l2Gradient;

        set
        {
            if (l2Gradient == value)
            {
                return;
            }

            l2Gradient = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "L2Gradient",
                value);
        }
    }

    /// <summary>
    /// Gets read-only block name.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    /// <summary>
    /// Gets read-only block type.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Gets read-only one-based visual position.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    /// <summary>
    /// Validates a Canny threshold.
    /// </summary>
    /// <param name="value">Threshold value.</param>
    /// <param name="parameterName">User-facing parameter name.</param>
    private static void ValidateThreshold(
        double value,
        string parameterName)
    {
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < 0.0 ||
            value > 10000.0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"{parameterName} должен находиться от 0 до 10000.");
        }
    }

    /// <summary>
    /// Validates Sobel aperture size.
    /// </summary>
    /// <param name="value">Aperture size.</param>
    private static void ValidateApertureSize(int value)
    {
        // Only odd sizes 3, 5 and 7 are accepted for the Sobel aperture.
        if (value != 3 && value != 5 && value != 7)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Размер Sobel может быть только 3, 5 или 7.");
        }
    }
}
