/*
 * Property-grid view of one block's two FindContours settings: retrieval mode and point
 * approximation. The constructor loads both from the project with defaults Tree and Simple.
 * Setters reject undefined enum values, ignore unchanged ones and persist the rest through
 * ProjectManager. Read-only properties show the block's name, type and one-based position.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class FindContoursBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private ContourRetrievalMode retrievalMode;
    private ContourApproximationMode approximationMode;

    public FindContoursBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        retrievalMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "RetrievalMode",
            ContourRetrievalMode.Tree);

        approximationMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ApproximationMode",
            ContourApproximationMode.Simple);
    }

    [Category("Поиск контуров")]
    [DisplayName("Режим поиска")]
    [Description("External — только внешние контуры. List — все контуры без иерархии. CComp — двухуровневая иерархия. Tree — полная иерархия контуров.")]
    public ContourRetrievalMode RetrievalMode
    {
        get => retrievalMode;
        set
        {
            // Enum.IsDefined rejects integer casts outside the declared members, so an invalid
            // mode is never stored for FindContoursExecutor to reject later.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(nameof(value), value, "Неизвестный режим поиска контуров.");

            // Picking the same mode again writes nothing.
            if (retrievalMode == value)
                return;

            retrievalMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "RetrievalMode", value);
        }
    }

    [Category("Поиск контуров")]
    [DisplayName("Аппроксимация")]
    [Description("None — сохраняет все точки. Simple — удаляет лишние точки на прямых. TC89L1 и TC89KCOS — алгоритмы аппроксимации Teh–Chin.")]
    public ContourApproximationMode ApproximationMode
    {
        get => approximationMode;
        set
        {
            // Follows the same rule as RetrievalMode: values not declared in
            // ContourApproximationMode throw before anything changes, leaving both the field and
            // the stored parameter as they were.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(nameof(value), value, "Неизвестный режим аппроксимации контура.");

            if (approximationMode == value)
                return;

            approximationMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "ApproximationMode", value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
