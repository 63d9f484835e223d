using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Represents a project-backed settings object for the brightness/contrast block.
/// Instances of this class are edited by the Properties panel.
/// </summary>
public sealed partial class BrightnessContrastBlockProperties
{
    /// <summary>
    /// The wrapper keeps no copy of the block beyond these references; every accepted change is
    /// written straight back through the project manager.
    /// </summary>
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double contrast;
    private double brightness;

    /// <summary>
    /// Initializes the property wrapper from project block parameters.
    /// </summary>
    /// <param name="projectManager">Project manager used for parameter access.</param>
    /// <param name="projectBlock">Project block being edited.</param>
    public BrightnessContrastBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // Defaults of 1.0 and 0.0 make an unconfigured block an identity transform.
        contrast = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Contrast",
            1.0);

        brightness = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Brightness",
            0.0);
    }

    /// <summary>
    /// Gets or sets contrast multiplier.
    /// </summary>
    [Category("Коррекция")]
    [DisplayName("Контраст")]
    [Description("Коэффициент контраста. 1,0 — без изменения; меньше 1 — снижение; больше 1 — увеличение.")]
    public double Contrast
    {
        get => contrast;

        set
        {
            // Validation runs before the equality check, so an out-of-range value throws even if
            // it matches the stored one.
            ValidateContrast(value);

            // Only an exact match is skipped, so repeated identical edits do not rewrite the
            // parameter.
            if (Math.Abs(contrast - value) < double.Epsilon)
            {
                return;
            }

            // The field is updated before persisting; if SetBlockParameter throws, the wrapper
            // shows a value the project does not hold.
            contrast = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Contrast",
                value);
        }
    }

    /// <summary>
    /// Gets or sets brightness offset.
    /// </summary>
    [Category("Коррекция")]
    [DisplayName("Яркость")]
    [Description("Смещение яркости. Положительное значение осветляет изображение, отрицательное затемняет.")]
    public double Brightness
    {
        get => brightness;

        set
        {
            ValidateBrightness(value);

            if (Math.Abs(brightness - value) < double.Epsilon)
            {
                return;
            }

            brightness = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Brightness",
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
    /// Validates contrast coefficient.
    /// </summary>
    /// <param name="value">Value to validate.</param>
    private static void ValidateContrast(double value)
    {
        // NaN must be tested explicitly because every comparison with NaN is false and it would
        // pass the range checks.
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < 0.0 ||
            value > 10.0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Контраст должен находиться в диапазоне от 0 до 10.");
        }
    }

    /// <summary>
    /// Validates brightness offset.
    /// </summary>
    /// <param name="value">Value to validate.</param>
    private static void ValidateBrightness(double value)
    {
        // The range matches the full 8-bit span, so an offset of ±255 can push any byte pixel to
        // either end.
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < -255.0 ||
            value > 255.0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Яркость должна находиться в диапазоне от -255 до 255.");
        }
    }
}
