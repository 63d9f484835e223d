/*
 * Backs the property-grid view of a Crop block: the region's left, top, width and height, whether
 * to clamp it to the image, and a read-only name, type and 1-based position. The constructor loads
 * each stored parameter once, with defaults 0, 0, 640, 480 and clamping on. Each setter validates
 * the new value and returns early when it equals the cached one. Only then does it update the
 * field and write the parameter to the project manager. The checks here are per value only;
 * fitting the region to an image is handled by the rectangle checks in the crop executor.
 */
using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока вырезания изображения.
/// </summary>
public sealed partial class CropBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copies of the stored parameters; the grid reads these rather than the project
    /// manager.
    /// </summary>
    private int x;
    private int y;
    private int width;
    private int height;
    private bool clampToImage;

    /// <summary>
    /// Создаёт объект отображения свойств блока CROP.
    /// </summary>
    /// <param name="projectManager">Менеджер проекта.</param>
    /// <param name="projectBlock">Редактируемый блок.</param>
    public CropBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        // A null argument throws before any parameter is read.
        this.projectManager =
            projectManager
            ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.projectBlock =
            projectBlock
            ?? throw new ArgumentNullException(
                nameof(projectBlock));

        // Values are taken as stored; the range checks below apply only to later sets.
        x = projectManager.GetBlockParameter(
            projectBlock.Id,
            "X",
            0);

        y = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Y",
            0);

        width = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Width",
            640);

        height = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Height",
            480);

        clampToImage = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ClampToImage",
            true);
    }

    /// <summary>
    /// X-координата левого верхнего угла.
    /// </summary>
    [Category("Область")]
    [DisplayName("X")]
    [Description(
        "Координата левого края области " +
        "в пикселях.")]
    public int X
    {
        get => x;

        set
        {
            // Validation comes first, so an out-of-range value throws and leaves both the field
            // and the stored parameter unchanged.
            ValidateCoordinate(value, "X");

            // Skipping equal values avoids rewriting a parameter that has not changed.
            if (x == value)
                return;

            x = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "X",
                value);
        }
    }

    /// <summary>
    /// Y-координата левого верхнего угла.
    /// </summary>
    [Category("Область")]
    [DisplayName("Y")]
    [Description(
        "Координата верхнего края области " +
        "в пикселях.")]
    public int Y
    {
        get => y;

        set
        {
            ValidateCoordinate(value, "Y");

            if (y == value)
                return;

            y = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Y",
                value);
        }
    }

    /// <summary>
    /// Ширина вырезаемой области.
    /// </summary>
    [Category("Область")]
    [DisplayName("Ширина")]
    [Description(
        "Ширина вырезаемой области " +
        "в пикселях.")]
    public int Width
    {
        get => width;

        set
        {
            // Width must be at least 1, so 0 is rejected here, while X and Y may be 0.
            ValidateDimension(value, "Ширина");

            if (width == value)
                return;

            width = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Width",
                value);
        }
    }

    /// <summary>
    /// Высота вырезаемой области.
    /// </summary>
    [Category("Область")]
    [DisplayName("Высота")]
    [Description(
        "Высота вырезаемой области " +
        "в пикселях.")]
    public int Height
    {
        get => height;

        set
        {
            ValidateDimension(value, "Высота");

            if (height == value)
                return;

            height = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Height",
                value);
        }
    }

    /// <summary>
    /// Автоматически ограничивать область
    /// размерами изображения, если она
    /// выходит за его пределы.
    /// </summary>
    [Category("Поведение")]
    [DisplayName("Ограничивать по изображению")]
    [Description(
        "Если область выходит за границы " +
        "изображения, она автоматически " +
        "уменьшается до допустимого размера. " +
        "Если выключено, будет сформирована ошибка.")]
    public bool ClampToImage
    {
        get => clampToImage;

        set
        {
            // A bool needs no validation; only a real change is saved.
            if (clampToImage == value)
                return;

            clampToImage = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ClampToImage",
                value);
        }
    }

    /// <summary>
    /// Название блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName
        => projectBlock.Name;

    /// <summary>
    /// Тип блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType
        => projectBlock.BlockType;

    /// <summary>
    /// Позиция блока в цепочке.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position
        => projectBlock.Order + 1;

    /// <summary>
    /// Accepts 0 through 100000 inclusive: 100000 passes, while 100001 and -1 throw. The
    /// exception's parameter name is always "value", while the message names the property.
    /// </summary>
    private static void ValidateCoordinate(
        int value,
        string parameterName)
    {
        if (value < 0 || value > 100000)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"{parameterName} должна быть " +
                $"от 0 до 100000.");
        }
    }

    /// <summary>
    /// Works like ValidateCoordinate but with a lower bound of 1, so an empty region can never be
    /// set from the grid.
    /// </summary>
    private static void ValidateDimension(
        int value,
        string parameterName)
    {
        if (value < 1 || value > 100000)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"{parameterName} должна быть " +
                $"от 1 до 100000 пикселей.");
        }
    }
}
