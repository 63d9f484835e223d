/*
 * Shows the Thinning block's algorithm choice in a property grid. The constructor reads the stored
 * "Algorithm" parameter, defaulting to ZhangSuen, and the setter writes changes back through
 * ProjectManager. AlgorithmDescription is computed from the same field, so it follows each change.
 * ThinningExecutor reads the same key with the same default.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Типизированное представление параметров блока Thinning для PropertyGrid.
/// Единственный обязательный параметр — алгоритм скелетизации.
/// </summary>
public sealed class ThinningBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;
    private ThinningAlgorithmMode algorithm;

    public ThinningBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // This default matches ThinningExecutor's, so a block with no stored value shows the
        // algorithm that actually runs.
        algorithm = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Algorithm",
            ThinningAlgorithmMode.ZhangSuen);
    }

    [Category("Скелетизация")]
    [DisplayName("Алгоритм")]
    [Description("Алгоритм построения однопиксельного скелета бинарных объектов.")]
    public ThinningAlgorithmMode Algorithm
    {
        get => algorithm;
        set
        {
            // An unchanged selection returns early without writing to the project.
            if (algorithm == value)
                return;

            algorithm = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Algorithm",
                value);
        }
    }

    [Category("Информация")]
    [DisplayName("Описание алгоритма")]
    [ReadOnly(true)]
    public string AlgorithmDescription => algorithm switch
    {
        ThinningAlgorithmMode.ZhangSuen =>
            "Zhang-Suen — быстрый стандартный алгоритм скелетизации.",
        ThinningAlgorithmMode.GuoHall =>
            "Guo-Hall — альтернативный алгоритм с хорошим сохранением связности.",
        _ => string.Empty
    };

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType ?? string.Empty;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
