/*
 * Edit model for a GetRectSubPix block: centre coordinates and patch size. These are read once
 * from the project, with a default centre of (100, 100) and a default size of 100 × 100, and
 * cached in fields. Every setter updates its field and then calls Save, which passes the value to
 * the project manager under the given key. Values are written even when unchanged.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры и информация блока GetRectSubPix.
/// </summary>
public sealed class GetRectSubPixBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private double centerX;
    private double centerY;

    private int width;
    private int height;

    /// <summary>
    /// Создаёт представление параметров блока GetRectSubPix.
    /// </summary>
    public GetRectSubPixBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.block = block ??
                     throw new ArgumentNullException(nameof(block));

        centerX = projectManager.GetBlockParameter(
            block.Id,
            "CenterX",
            100.0);

        centerY = projectManager.GetBlockParameter(
            block.Id,
            "CenterY",
            100.0);

        width = projectManager.GetBlockParameter(
            block.Id,
            "Width",
            100);

        height = projectManager.GetBlockParameter(
            block.Id,
            "Height",
            100);
    }

    /// <summary>
    /// X-координата центра прямоугольника.
    /// </summary>
    [Category("Центр")]
    [DisplayName("X")]
    public double CenterX
    {
        get => centerX;

        set
        {
            // Centre coordinates are stored without limits; negative values or points outside the
            // image are accepted here.
            centerX = value;

            Save("CenterX", value);
        }
    }

    /// <summary>
    /// Y-координата центра прямоугольника.
    /// </summary>
    [Category("Центр")]
    [DisplayName("Y")]
    public double CenterY
    {
        get => centerY;

        set
        {
            centerY = value;

            Save("CenterY", value);
        }
    }

    /// <summary>
    /// Ширина извлекаемой области.
    /// </summary>
    [Category("Размер")]
    [DisplayName("Ширина")]
    public int Width
    {
        get => width;

        set
        {
            // Sizes below one are raised to one: entering 0 or -5 stores 1, and the clamped value,
            // not the input, is saved.
            width = Math.Max(1, value);

            Save("Width", width);
        }
    }

    /// <summary>
    /// Высота извлекаемой области.
    /// </summary>
    [Category("Размер")]
    [DisplayName("Высота")]
    public int Height
    {
        get => height;

        set
        {
            height = Math.Max(1, value);

            Save("Height", height);
        }
    }

    /// <summary>
    /// Takes object so one helper serves both double and int properties; the value is boxed on each
    /// call.
    /// </summary>
    private void Save(string name, object value)
    {
        projectManager.SetBlockParameter(
            block.Id,
            name,
            value);
    }

    /// <summary>
    /// Has no DisplayName, so the grid labels this row by the property name.
    /// </summary>
    [Category("Блок")]
    [ReadOnly(true)]
    public string Name => block.Name;
}
