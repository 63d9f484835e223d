/*
 * Lets a property grid edit the Bayer pattern and reconstruction algorithm of a Demosaicing block,
 * plus its read-only name, type and 1-based position. The constructor caches both stored
 * parameters, using the same defaults as the executor: RGGB and EdgeAware. Each setter updates the
 * cache and saves through the project manager.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока демозаики.
/// Показывается в PropertyGrid при выборе блока.
/// </summary>
public sealed partial class DemosaicingBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copies returned by the getters; they are not reread if the parameters change
    /// elsewhere.
    /// </summary>
    private DemosaicingPattern pattern;
    private DemosaicingAlgorithm algorithm;

    /// <summary>
    /// Создаёт объект свойств блока демозаики.
    /// </summary>
    public DemosaicingBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        // A null argument throws before any parameter is read.
        this.projectManager =
            projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        pattern =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Pattern",
                DemosaicingPattern.RGGB);

        algorithm =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Algorithm",
                DemosaicingAlgorithm.EdgeAware);
    }

    /// <summary>
    /// Шаблон расположения цветных пикселей Bayer.
    /// </summary>
    [Category("Bayer")]
    [DisplayName("Шаблон")]
    [Description("Расположение цветных пикселей Bayer.")]
    public DemosaicingPattern Pattern
    {
        get => pattern;

        set
        {
            // There is no equality check, so every set writes the parameter again, even with the
            // same value. Any enum value is stored, including one outside the declared names.
            pattern = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Pattern",
                value);
        }
    }

    /// <summary>
    /// Алгоритм восстановления цвета.
    /// </summary>
    [Category("Bayer")]
    [DisplayName("Алгоритм")]
    [Description("Метод восстановления отсутствующих цветовых компонентов.")]
    public DemosaicingAlgorithm Algorithm
    {
        get => algorithm;

        set
        {
            // Saved the same way as Pattern; the Gray algorithm makes the executor produce one
            // channel instead of three.
            algorithm = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Algorithm",
                value);
        }
    }

    /// <summary>
    /// Название блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    /// <summary>
    /// Тип блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Позиция блока в цепочке (1-based).
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
