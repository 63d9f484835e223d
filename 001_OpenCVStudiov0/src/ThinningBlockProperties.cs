/*
 * Describes a skeletonization block's settings for a property editor, grouped by the Category
 * attributes. Only the algorithm can be edited, and it defaults to ZhangSuen; the block name, type
 * and position are read-only.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class ThinningBlockProperties
{
    [Category("Скелетизация")]
    [DisplayName("Алгоритм")]
    [Description("Алгоритм построения однопиксельного скелета бинарных объектов.")]
    public ThinningAlgorithmMode Algorithm { get; set; } = ThinningAlgorithmMode.ZhangSuen;

    /// <summary>
    /// Computed from Algorithm on every read and never stored, so it follows the selected algorithm
    /// at once.
    /// </summary>
    [Category("Информация")]
    [DisplayName("Описание алгоритма")]
    [ReadOnly(true)]
    public string AlgorithmDescription =>
        Algorithm.GetDescription();

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; private set; } = string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; private set; } = string.Empty;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; private set; }
}
