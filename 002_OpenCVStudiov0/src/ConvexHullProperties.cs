/*
 * Exposes a ConvexHull block's name, type and its two parameters to a property grid, with Russian
 * labels from the component-model attributes. It keeps no cached copies of the parameters. Every
 * get asks the project manager for the stored value, with a default, and every set writes straight
 * back, so the grid shows what the manager holds. Values are written without range checks.
 */
namespace OpenCVStudio_v0;

internal sealed partial class ConvexHullProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    /// <summary>
    /// Both arguments must be non-null; a null one throws before any field is set.
    /// </summary>
    public ConvexHullProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager =
            projectManager
            ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.block =
            block
            ?? throw new ArgumentNullException(
                nameof(block));
    }

    [System.ComponentModel.Category("Информация")]
    [System.ComponentModel.DisplayName("Название блока")]
    [System
        .ComponentModel
        .ReadOnly(true)]
    public string Name
        => block.Name;

    [System.ComponentModel.Category("Информация")]
    [System.ComponentModel.DisplayName("Тип блока")]
    [System
        .ComponentModel
        .ReadOnly(true)]
    public string BlockType
        => block.BlockType;

    /// <summary>
    /// Default -1 means all contours.
    /// </summary>
    [System.ComponentModel.Category("Параметры")]
    [System.ComponentModel.DisplayName("Индекс контура")]
    [System.ComponentModel.Description(
        "Номер контура. " +
        "-1 - обработать все контуры.")]
    public int ContourIndex
    {
        // Reads the stored value on each access, so a change made elsewhere through the project
        // manager shows at the next read.
        get =>
            projectManager
                .GetBlockParameter(
                    block.Id,
                    "ContourIndex",
                    -1);

        set =>
            projectManager
                .SetBlockParameter(
                    block.Id,
                    "ContourIndex",
                    value);
    }

    /// <summary>
    /// Default 0.0. A contour of smaller area keeps its own points instead of a hull.
    /// </summary>
    [System.ComponentModel.Category("Параметры")]
    [System.ComponentModel.DisplayName("Минимальная площадь")]
    [System.ComponentModel.Description(
        "Минимальная площадь контура " +
        "для построения оболочки.")]
    public double MinArea
    {
        get =>
            projectManager
                .GetBlockParameter(
                    block.Id,
                    "MinArea",
                    0.0);

        // Any double is stored as given, including negative values.
        set =>
            projectManager
                .SetBlockParameter(
                    block.Id,
                    "MinArea",
                    value);
    }
}
