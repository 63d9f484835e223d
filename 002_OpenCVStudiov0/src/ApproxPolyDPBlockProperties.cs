/*
 * Presents the three ApproxPolyDP settings as editable properties next to read-only block details:
 * how epsilon is measured, the epsilon value and whether contours are closed. Each setting is read
 * from the ProjectManager once in the constructor into a field. Its getter returns that field, and
 * its setter writes back only when the new value differs. The constructor's fallbacks
 * (PerimeterPercent, 1.0, true) are the same ones ApproxPolyDPExecutor uses, so an unsaved block
 * shows the values the executor will apply.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ApproxPolyDPBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copies of the stored parameters. After construction they change only through this
    /// class's setters.
    /// </summary>
    private ApproxPolyDPEpsilonMode epsilonMode;
    private double epsilon;
    private bool closed;

    public ApproxPolyDPBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

        epsilonMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "EpsilonMode",
            ApproxPolyDPEpsilonMode.PerimeterPercent);

        epsilon = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Epsilon",
            1.0);

        closed = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Closed",
            true);
    }

    [Category("Аппроксимация")]
    [DisplayName("Режим точности")]
    [Description("Pixels — точность задаётся в пикселях. " +
                 "PerimeterPercent — точность задаётся в процентах от периметра каждого контура.")]
    public ApproxPolyDPEpsilonMode EpsilonMode
    {
        get => epsilonMode;

        set
        {
            // Changing the mode leaves Epsilon as it is, so the same number is reinterpreted: 1.0
            // means 1 pixel in Pixels mode but 1% of each contour's perimeter in PerimeterPercent
            // mode.
            if (epsilonMode == value)
            {
                return;
            }

            epsilonMode = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "EpsilonMode",
                value);
        }
    }

    [Category("Аппроксимация")]
    [DisplayName("Точность Epsilon")]
    [Description("Допустимое отклонение упрощённого контура. " +
                 "В режиме Pixels значение задаётся в пикселях. " +
                 "В режиме PerimeterPercent — в процентах от периметра контура. " +
                 "Чем больше значение, тем меньше точек останется.")]
    public double Epsilon
    {
        get => epsilon;

        set
        {
            // Limits input to 0.001–100000, the same bounds the executor applies, so 0 becomes
            // 0.001 and the tolerance stays positive.
            double normalizedValue = Math.Clamp(value, 0.001, 100000.0);

            // A difference smaller than double.Epsilon counts as no change, and the write to the
            // project is skipped.
            if (Math.Abs(epsilon - normalizedValue) < double.Epsilon)
            {
                return;
            }

            epsilon = normalizedValue;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Epsilon",
                normalizedValue);
        }
    }

    /// <summary>
    /// When false, ApproxPolyDP treats each contour as an open curve. In PerimeterPercent mode, the
    /// perimeter then also leaves out the segment from the last point back to the first.
    /// </summary>
    [Category("Аппроксимация")]
    [DisplayName("Замкнутый контур")]
    [Description("Указывает, является ли аппроксимируемый контур замкнутым. " +
                 "Для результатов FindContours обычно следует оставить значение True.")]
    public bool Closed
    {
        get => closed;

        set
        {
            if (closed == value)
            {
                return;
            }

            closed = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Closed",
                value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName =>
        projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType =>
        projectBlock.BlockType;

    /// <summary>
    /// Order is zero-based, so the first block is shown as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position =>
        projectBlock.Order + 1;
}
