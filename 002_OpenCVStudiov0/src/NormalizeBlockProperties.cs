/*
 * Edits the mode, Alpha and Beta of a normalization block through a property grid. All three are
 * loaded once in the constructor, and each accepted change is saved through the project manager.
 * The Mode, Alpha and Beta setters work together to keep Beta above Alpha whenever the mode is
 * MinMax, the same rule NormalizeExecutor enforces when the block runs.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class NormalizeBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private NormalizeMode mode;
    private double alpha;
    private double beta;

    public NormalizeBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock ??
                            throw new ArgumentNullException(nameof(projectBlock));

        // Defaults match NormalizeExecutor: MinMax over 0..255. Loaded values are not checked, so
        // a stored pair with Beta at or below Alpha stays until a setter runs.
        mode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Mode",
            NormalizeMode.MinMax);

        alpha = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Alpha",
            0.0);

        beta = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Beta",
            255.0);
    }

    [Category("Нормализация")]
    [DisplayName("Режим")]
    [Description(
        "Способ нормализации значений изображения. Для обычной обработки изображения рекомендуется MinMax.")]
    public NormalizeMode Mode
    {
        get => mode;
        set
        {
            // An unchanged mode returns early, so no parameter is written and Beta is not checked
            // again.
            if (mode == value)
                return;

            mode = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Mode",
                value);

            // Switching back to MinMax passes Beta through its setter again, which raises it
            // above Alpha when MinMax needs that.
            Beta = beta;
        }
    }

    [Category("Диапазон")]
    [DisplayName("Минимум / Alpha")]
    [Description(
        "Для MinMax задаёт минимальное значение результата. Для L1, L2 и Inf задаёт норму.")]
    public double Alpha
    {
        get => alpha;
        set
        {
            // Values that are NaN, infinite or outside ±1,000,000 throw before anything is stored.
            ValidateNumber(value, nameof(Alpha));

            if (Math.Abs(alpha - value) < double.Epsilon)
                return;

            alpha = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Alpha",
                value);

            // In MinMax, raising Alpha to or past Beta pushes Beta to Alpha + 1 and saves it:
            // Alpha 300 with Beta 255 leaves Beta at 301. Other modes leave Beta alone. A negative
            // Alpha is accepted here in every mode, although NormalizeExecutor rejects it outside
            // MinMax.
            if (mode == NormalizeMode.MinMax && beta <= alpha)
            {
                beta = alpha + 1.0;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Beta",
                    beta);
            }
        }
    }

    [Category("Диапазон")]
    [DisplayName("Максимум / Beta")]
    [Description(
        "Для MinMax задаёт максимальное значение результата. В остальных режимах обычно не используется.")]
    public double Beta
    {
        get => beta;
        set
        {
            ValidateNumber(value, nameof(Beta));

            // In MinMax, a Beta at or below Alpha is raised to Alpha + 1 before the equality
            // check: with Alpha 0, setting Beta to -5 stores 1.
            if (mode == NormalizeMode.MinMax && value <= alpha)
                value = alpha + 1.0;

            if (Math.Abs(beta - value) < double.Epsilon)
                return;

            beta = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Beta",
                value);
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

    /// <summary>
    /// Shared by Alpha and Beta. The parameter name only goes into the message, while the
    /// exception's ParamName is always "value".
    /// </summary>
    private static void ValidateNumber(
        double value,
        string parameterName)
    {
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < -1_000_000.0 ||
            value > 1_000_000.0)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                parameterName + " содержит недопустимое значение.");
        }
    }
}
