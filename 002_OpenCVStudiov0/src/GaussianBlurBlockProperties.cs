/*
 * Edit model for a Gaussian-blur block with five settings: kernel width and height, sigma X and Y,
 * and the border mode. All five are read from the project once in the constructor, with defaults
 * 5, 5, 0, 0 and Reflect101, and kept in fields. Each setter validates first and throws on bad
 * input, so the grid can show the message. It then returns early when the value is unchanged, and
 * otherwise updates the field and writes the same key to the project. GaussianBlurExecutor checks
 * the stored values again, against the same bounds, before blurring.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры блока гауссова размытия.
/// </summary>
public sealed class GaussianBlurBlockProperties
{
    /// <summary>
    /// Kernel sides range from 1 to 999; keep these in step with the executor's constants,
    /// otherwise the grid could accept a size that the executor later rejects.
    /// </summary>
    private const int MinimumKernelSize = 1;
    private const int MaximumKernelSize = 999;

    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private int kernelWidth;
    private int kernelHeight;
    private double sigmaX;
    private double sigmaY;
    private RotateBorderMode borderMode;

    /// <summary>
    /// Создаёт интерфейс параметров блока GaussianBlur.
    /// </summary>
    public GaussianBlurBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock ??
                            throw new ArgumentNullException(nameof(projectBlock));

        // Constructor values are not validated; an out-of-range stored value is shown as is until
        // the user edits it.
        kernelWidth = projectManager.GetBlockParameter(
            projectBlock.Id,
            "KernelWidth",
            5);

        kernelHeight = projectManager.GetBlockParameter(
            projectBlock.Id,
            "KernelHeight",
            5);

        sigmaX = projectManager.GetBlockParameter(
            projectBlock.Id,
            "SigmaX",
            0.0);

        sigmaY = projectManager.GetBlockParameter(
            projectBlock.Id,
            "SigmaY",
            0.0);

        // Defaults to Reflect101, the same default the executor uses.
        borderMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);
    }

    /// <summary>
    /// Ширина ядра размытия. Должна быть положительным нечётным числом.
    /// </summary>
    [Category("Ядро")]
    [DisplayName("Ширина ядра")]
    [Description("Ширина ядра фильтра. Должна быть положительным нечётным числом.")]
    public int KernelWidth
    {
        get => kernelWidth;

        set
        {
            ValidateKernelSize(value, "Ширина ядра");

            // Returning before the write leaves the project untouched when the same width is
            // entered again.
            if (kernelWidth == value)
                return;

            kernelWidth = value;
            projectManager.SetBlockParameter(projectBlock.Id, "KernelWidth", value);
        }
    }

    /// <summary>
    /// Высота ядра размытия. Должна быть положительным нечётным числом.
    /// </summary>
    [Category("Ядро")]
    [DisplayName("Высота ядра")]
    [Description("Высота ядра фильтра. Должна быть положительным нечётным числом.")]
    public int KernelHeight
    {
        get => kernelHeight;

        set
        {
            ValidateKernelSize(value, "Высота ядра");

            if (kernelHeight == value)
                return;

            kernelHeight = value;
            projectManager.SetBlockParameter(projectBlock.Id, "KernelHeight", value);
        }
    }

    /// <summary>
    /// Стандартное отклонение Гаусса по оси X.
    /// 0 означает, что OpenCV рассчитает значение по размеру ядра.
    /// </summary>
    [Category("Гауссов фильтр")]
    [DisplayName("Sigma X")]
    [Description("Стандартное отклонение по горизонтали. 0 — рассчитать автоматически по размеру ядра.")]
    public double SigmaX
    {
        get => sigmaX;

        set
        {
            ValidateSigma(value, "Sigma X");

            // The double.Epsilon comparison amounts to an equality test, so any real change in
            // sigma is saved.
            if (Math.Abs(sigmaX - value) < double.Epsilon)
                return;

            sigmaX = value;
            projectManager.SetBlockParameter(projectBlock.Id, "SigmaX", value);
        }
    }

    /// <summary>
    /// Стандартное отклонение Гаусса по оси Y.
    /// 0 означает, что OpenCV использует SigmaX.
    /// </summary>
    [Category("Гауссов фильтр")]
    [DisplayName("Sigma Y")]
    [Description("Стандартное отклонение по вертикали. 0 — использовать значение Sigma X.")]
    public double SigmaY
    {
        get => sigmaY;

        set
        {
            ValidateSigma(value, "Sigma Y");

            if (Math.Abs(sigmaY - value) < double.Epsilon)
                return;

            sigmaY = value;
            projectManager.SetBlockParameter(projectBlock.Id, "SigmaY", value);
        }
    }

    /// <summary>
    /// Режим обработки границ изображения.
    /// </summary>
    [Category("Границы")]
    [DisplayName("Обработка границ")]
    [Description("Определяет способ обработки пикселей около краёв изображения.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;

        set
        {
            // Only named enum members are accepted, so a number cast to RotateBorderMode is
            // refused before it reaches the project.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(nameof(value), value,
                    "Неизвестный режим обработки границ.");

            if (borderMode == value)
                return;

            borderMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "BorderMode", value);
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
    /// Checks range before parity: 0 or 1001 fail with the range message, 4 passes the range check
    /// but fails as even, and 1, 3 or 999 are accepted.
    /// </summary>
    private static void ValidateKernelSize(int value, string parameterName)
    {
        if (value < MinimumKernelSize || value > MaximumKernelSize)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"{parameterName} должна быть от {MinimumKernelSize} до {MaximumKernelSize}.");
        }

        if (value % 2 == 0)
            throw new ArgumentException(
                parameterName + " должна быть нечётной.",
                nameof(value));
    }

    private static void ValidateSigma(double value, string parameterName)
    {
        // Zero lies inside the accepted range; NaN and infinities are tested explicitly because
        // range comparisons with NaN are false and would let it through.
        if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.0 || value > 10000.0)
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                parameterName + " должна быть от 0 до 10000.");
    }
}
