/*
 * Backs a property grid for the contour filter. The constructor loads eight limits from the
 * project manager by block Id. Each setter normalizes the new value against its partner limit,
 * stores it and writes it back with SetBlockParameter under the same key. The keys and defaults
 * match those ContourFilterExecutor reads, so a value saved here is what the filter uses. Values
 * loaded in the constructor are kept as stored, without the clamping the setters apply; the
 * executor clamps them again when it reads them.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Property-grid model for the ContourFilter block. Each setter keeps every minimum at or below its
/// maximum and writes the result back to the project.
/// Limits for dropping contours by area, by bounding-box width and height, and by perimeter.
/// </summary>
public sealed partial class ContourFilterBlockProperties
{
    /// <summary>
    /// Held for the instance's lifetime; every setter writes through it, keyed by projectBlock.Id.
    /// </summary>
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copies of the saved limits; the getters read only these, so changes made to the
    /// project elsewhere are not seen until a new instance is built.
    /// </summary>
    private double minimumArea;
    private double maximumArea;
    private int minimumWidth;
    private int maximumWidth;
    private int minimumHeight;
    private int maximumHeight;
    private double minimumPerimeter;
    private double maximumPerimeter;

    public ContourFilterBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        minimumArea = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MinimumArea",
            100.0);

        maximumArea = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MaximumArea",
            1000000.0);

        minimumWidth = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MinimumWidth",
            5);

        maximumWidth = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MaximumWidth",
            100000);

        minimumHeight = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MinimumHeight",
            5);

        maximumHeight = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MaximumHeight",
            100000);

        minimumPerimeter = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MinimumPerimeter",
            0.0);

        maximumPerimeter = projectManager.GetBlockParameter(
            projectBlock.Id,
            "MaximumPerimeter",
            1000000.0);
    }

    /// <summary>
    /// Area limits are compared with the unsigned contour area in pixels.
    /// </summary>
    [Category("Площадь")]
    [DisplayName("Минимальная площадь")]
    [Description("Контуры с площадью меньше этого значения будут удалены.")]
    public double MinimumArea
    {
        get => minimumArea;

        set
        {
            // Negative input becomes 0, then the value is capped at the current maximum. With
            // MaximumArea 1000, entering 5000 stores 1000 and entering -20 stores 0.
            double normalizedValue = Math.Max(0.0, value);

            if (normalizedValue > maximumArea)
                normalizedValue = maximumArea;

            // The difference test against double.Epsilon acts as an exact-equality check; an
            // unchanged value returns without writing to the project.
            if (Math.Abs(minimumArea - normalizedValue) < double.Epsilon)
                return;

            minimumArea = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MinimumArea",
                normalizedValue);
        }
    }

    [Category("Площадь")]
    [DisplayName("Максимальная площадь")]
    [Description("Контуры с площадью больше этого значения будут удалены.")]
    public double MaximumArea
    {
        get => maximumArea;

        set
        {
            // Mirror of MinimumArea: the value is raised to the current minimum, so with
            // MinimumArea 100 entering 50 stores 100.
            double normalizedValue = Math.Max(0.0, value);

            if (normalizedValue < minimumArea)
                normalizedValue = minimumArea;

            if (Math.Abs(maximumArea - normalizedValue) < double.Epsilon)
                return;

            maximumArea = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MaximumArea",
                normalizedValue);
        }
    }

    [Category("Размер")]
    [DisplayName("Минимальная ширина")]
    [Description("Минимальная ширина ограничивающего прямоугольника контура.")]
    public int MinimumWidth
    {
        get => minimumWidth;

        set
        {
            // Widths are whole pixels compared with the bounding rectangle; the same clamp-to-zero
            // then cap-at-maximum rule as the area applies.
            int normalizedValue = Math.Max(0, value);

            if (normalizedValue > maximumWidth)
                normalizedValue = maximumWidth;

            // Integer limits use plain equality to skip the write.
            if (minimumWidth == normalizedValue)
                return;

            minimumWidth = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MinimumWidth",
                normalizedValue);
        }
    }

    [Category("Размер")]
    [DisplayName("Максимальная ширина")]
    [Description("Максимальная ширина ограничивающего прямоугольника контура.")]
    public int MaximumWidth
    {
        get => maximumWidth;

        set
        {
            // Raised to at least MinimumWidth; with MinimumWidth 5, entering 0 stores 5.
            int normalizedValue = Math.Max(0, value);

            if (normalizedValue < minimumWidth)
                normalizedValue = minimumWidth;

            if (maximumWidth == normalizedValue)
                return;

            maximumWidth = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MaximumWidth",
                normalizedValue);
        }
    }

    [Category("Размер")]
    [DisplayName("Минимальная высота")]
    [Description("Минимальная высота ограничивающего прямоугольника контура.")]
    public int MinimumHeight
    {
        get => minimumHeight;

        set
        {
            // Same rule as MinimumWidth, paired with maximumHeight.
            int normalizedValue = Math.Max(0, value);

            if (normalizedValue > maximumHeight)
                normalizedValue = maximumHeight;

            if (minimumHeight == normalizedValue)
                return;

            minimumHeight = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MinimumHeight",
                normalizedValue);
        }
    }

    [Category("Размер")]
    [DisplayName("Максимальная высота")]
    [Description("Максимальная высота ограничивающего прямоугольника контура.")]
    public int MaximumHeight
    {
        get => maximumHeight;

        set
        {
            // Raised to at least MinimumHeight, so the height range cannot be inverted through the
            // grid.
            int normalizedValue = Math.Max(0, value);

            if (normalizedValue < minimumHeight)
                normalizedValue = minimumHeight;

            if (maximumHeight == normalizedValue)
                return;

            maximumHeight = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MaximumHeight",
                normalizedValue);
        }
    }

    [Category("Периметр")]
    [DisplayName("Минимальный периметр")]
    [Description("Контуры с меньшим периметром будут удалены.")]
    public double MinimumPerimeter
    {
        get => minimumPerimeter;

        set
        {
            // The default minimum is 0, so no contour is dropped for being short unless this is
            // raised.
            double normalizedValue = Math.Max(0.0, value);

            if (normalizedValue > maximumPerimeter)
                normalizedValue = maximumPerimeter;

            if (Math.Abs(minimumPerimeter - normalizedValue) < double.Epsilon)
                return;

            minimumPerimeter = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MinimumPerimeter",
                normalizedValue);
        }
    }

    [Category("Периметр")]
    [DisplayName("Максимальный периметр")]
    [Description("Контуры с большим периметром будут удалены.")]
    public double MaximumPerimeter
    {
        get => maximumPerimeter;

        set
        {
            // Raised to at least MinimumPerimeter. Because each limit is normalized against the
            // other's current value, edit order matters: with 10 and 20, setting the maximum to 5
            // stores 10.
            double normalizedValue = Math.Max(0.0, value);

            if (normalizedValue < minimumPerimeter)
                normalizedValue = minimumPerimeter;

            if (Math.Abs(maximumPerimeter - normalizedValue) < double.Epsilon)
                return;

            maximumPerimeter = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "MaximumPerimeter",
                normalizedValue);
        }
    }

    /// <summary>
    /// Read-only mirrors of the block itself; they are not saved as parameters.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Displayed as Order plus one, so a block with Order 0 shows position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
