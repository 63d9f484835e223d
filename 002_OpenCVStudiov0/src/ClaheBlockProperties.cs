using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Represents a project-backed settings object for the CLAHE block.
/// Instances of this class are edited by the Properties panel.
/// ClipLimit bounds how much each tile's histogram may amplify contrast. The image is split into
/// TileGridWidth × TileGridHeight tiles; for example, 8 × 8 gives 64 tiles.
/// </summary>
public sealed partial class ClaheBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private double clipLimit;
    private int tileGridWidth;
    private int tileGridHeight;

    /// <summary>
    /// Initializes the property wrapper from project block parameters.
    /// </summary>
    /// <param name="projectManager">Project manager used for parameter access.</param>
    /// <param name="projectBlock">Project block being edited.</param>
    public ClaheBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // Defaults of 2.0 and an 8 by 8 grid match the executor's fallbacks.
        clipLimit = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ClipLimit",
            2.0);

        tileGridWidth = projectManager.GetBlockParameter(
            projectBlock.Id,
            "TileGridWidth",
            8);

        tileGridHeight = projectManager.GetBlockParameter(
            projectBlock.Id,
            "TileGridHeight",
            8);
    }

    /// <summary>
    /// Gets or sets the contrast enhancement limit.
    /// </summary>
    [Category("Контраст")]
    [DisplayName("Ограничение контраста")]
    [Description("Ограничивает усиление локального контраста. Обычные значения: от 1,0 до 5,0.")]
    public double ClipLimit
    {
        get => clipLimit;

        set
        {
            ValidateClipLimit(value);

            // Only an exact match is skipped; otherwise the new limit is stored and persisted.
            if (Math.Abs(clipLimit - value) < double.Epsilon)
            {
                return;
            }

            clipLimit = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ClipLimit",
                value);
        }
    }

    /// <summary>
    /// Gets or sets the number of local contrast regions horizontally.
    /// </summary>
    [Category("Локальные области")]
    [DisplayName("Областей по ширине")]
    [Description("Количество локальных областей по ширине изображения.")]
    public int TileGridWidth
    {
        get => tileGridWidth;

        set
        {
            // Width and height use the same 1 to 100 range and are validated independently.
            ValidateTileGridSize(value, "Количество областей по ширине");

            if (tileGridWidth == value)
            {
                return;
            }

            tileGridWidth = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "TileGridWidth",
                value);
        }
    }

    /// <summary>
    /// Gets or sets the number of local contrast regions vertically.
    /// </summary>
    [Category("Локальные области")]
    [DisplayName("Областей по высоте")]
    [Description("Количество локальных областей по высоте изображения.")]
    public int TileGridHeight
    {
        get => tileGridHeight;

        set
        {
            ValidateTileGridSize(value, "Количество областей по высоте");

            if (tileGridHeight == value)
            {
                return;
            }

            tileGridHeight = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "TileGridHeight",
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
    /// Validates the CLAHE clip limit.
    /// </summary>
    /// <param name="value">Value to validate.</param>
    private static void ValidateClipLimit(double value)
    {
        // Zero is excluded as well as negatives, so the limit must be strictly positive.
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value <= 0.0 ||
            value > 100.0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Ограничение контраста должно быть больше 0 и не больше 100.");
        }
    }

    /// <summary>
    /// Validates a CLAHE tile-grid dimension.
    /// </summary>
    /// <param name="value">Value to validate.</param>
    /// <param name="parameterName">User-facing parameter name.</param>
    private static void ValidateTileGridSize(
        int value,
        string parameterName)
    {
        // With the default 8 by 8, a 640×480 image gives tiles of 80×60 pixels.
        if (value < 1 || value > 100)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"{parameterName} должно быть от 1 до 100.");
        }
    }
}
