/*
 * Editable model for the Laplacian block's kernel size, scale, delta, grayscale switch and border
 * mode. The constructor loads each value using the same keys and defaults that LaplacianExecutor
 * reads. Each editable setter validates first, returns early if the value is unchanged, then
 * stores the field and persists it with SetBlockParameter. A rejected value throws from the setter
 * and leaves both the field and the stored parameter as they were. The validation ranges match the
 * executor's, so a value accepted here also passes its checks when the block runs.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Свойства блока оператора Лапласа.
///
/// Свойства используются командой PropertyGrid и записываются
/// в PipelineSettings через ProjectManager.SetBlockParameter().
/// Расчёт выполняется отдельно в LaplacianExecutor.
/// Property-grid model for a Laplacian block. The executor reads these values by property name
/// through ProjectManager.GetBlockParameter.
/// </summary>
public sealed partial class LaplacianBlockProperties
{
    /// <summary>
    /// Scale must be strictly positive, so a zero or negative multiplier is refused.
    /// LaplacianExecutor uses the same limits.
    /// </summary>
    private const double MinimumScale = 0.000001d;
    private const double MaximumScale = 10000.0d;

    /// <summary>
    /// Delta may lie on either side of zero, up to one million in magnitude.
    /// </summary>
    private const double MinimumDelta = -1000000.0d;
    private const double MaximumDelta = 1000000.0d;

    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// The fields cache the loaded or last accepted values, so the getters never query the project.
    /// </summary>
    private int kernelSize;
    private double scale;
    private double delta;
    private bool convertToGray;
    private RotateBorderMode borderMode;

    /// <summary>
    /// Создаёт свойства Laplacian из сохранённых параметров проекта.
    /// </summary>
    public LaplacianBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ??
            throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock =
            projectBlock ??
            throw new ArgumentNullException(nameof(projectBlock));

        // These defaults (3, 1.0, 0.0, true, Reflect101) equal the executor's, so a block with
        // nothing saved shows exactly what a run will use.
        kernelSize =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelSize",
                3);

        scale =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Scale",
                1.0d);

        delta =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Delta",
                0.0d);

        convertToGray =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "ConvertToGray",
                true);

        // The border mode is kept as RotateBorderMode, not OpenCV's BorderTypes; LaplacianExecutor
        // converts it when it runs.
        borderMode =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                RotateBorderMode.Reflect101);
    }

    /// <summary>
    /// Размер квадратного ядра оператора Лапласа.
    /// </summary>
    [Category("Градиент")]
    [DisplayName("Размер ядра")]
    [Description(
        "Размер ядра оператора Лапласа. Допустимые значения: 1, 3, 5 и 7.")]
    public int KernelSize
    {
        get => kernelSize;
        set
        {
            // Example: assigning 4 throws ArgumentOutOfRangeException, and both the field and the
            // project keep their previous size.
            ValidateKernelSize(value);

            // An unchanged value returns here, so entering the current size again writes nothing
            // to the project.
            if (kernelSize == value)
                return;

            kernelSize = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelSize",
                value);
        }
    }

    /// <summary>
    /// Множитель результата вычисления Лапласа.
    /// </summary>
    [Category("Градиент")]
    [DisplayName("Масштаб")]
    [Description(
        "Множитель вычисленного результата. Стандартное значение — 1.")]
    public double Scale
    {
        get => scale;
        set
        {
            ValidateScale(value);

            // Comparing against double.Epsilon amounts to exact equality, so only a different
            // value is stored and persisted.
            if (Math.Abs(scale - value) < double.Epsilon)
                return;

            scale = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Scale",
                value);
        }
    }

    /// <summary>
    /// Константа, прибавляемая к результату вычисления.
    /// </summary>
    [Category("Градиент")]
    [DisplayName("Смещение")]
    [Description(
        "Значение, добавляемое к результату вычисления. " +
        "Обычно используется значение 0.")]
    public double Delta
    {
        get => delta;
        set
        {
            ValidateDelta(value);

            if (Math.Abs(delta - value) < double.Epsilon)
                return;

            delta = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Delta",
                value);
        }
    }

    /// <summary>
    /// Автоматическое преобразование входного изображения в серый.
    /// </summary>
    [Category("Входное изображение")]
    [DisplayName("Преобразовать в серый")]
    [Description(
        "Если включено, цветное изображение автоматически преобразуется " +
        "в оттенки серого перед вычислением.")]
    public bool ConvertToGray
    {
        get => convertToGray;
        set
        {
            // A bool needs no validation, so only a change is persisted.
            if (convertToGray == value)
                return;

            convertToGray = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "ConvertToGray",
                value);
        }
    }

    /// <summary>
    /// OpenCV BorderType, используемый фасадом Cv2.Laplacian.
    /// </summary>
    [Category("Границы изображения")]
    [DisplayName("Обработка границ")]
    [Description(
        "Определяет способ вычисления отсутствующих пикселей за пределами " +
        "изображения.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set
        {
            // Enum.IsDefined rejects a number cast to the enum that names no member, such as
            // (RotateBorderMode)99, before it can be stored.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Неизвестный режим обработки границ.");

            if (borderMode == value)
                return;

            borderMode = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                value);
        }
    }

    /// <summary>
    /// Имя блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Название")]
    [Description(
        "Название блока в конвейере обработки.")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    /// <summary>
    /// Тип блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Тип")]
    [Description(
        "Внутренний идентификатор типа блока.")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Позиция блока.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [Description(
        "Положение блока в конвейере обработки.")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    /// <summary>
    /// Only the odd sizes 1, 3, 5 and 7 pass; even sizes and anything above 7 throw.
    /// </summary>
    private static void ValidateKernelSize(int value)
    {
        if (value != 1 &&
            value != 3 &&
            value != 5 &&
            value != 7)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Размер ядра оператора Лапласа должен быть равен 1, 3, 5 или 7.");
        }
    }

    private static void ValidateScale(double value)
    {
        // NaN and infinity are tested explicitly because NaN fails every comparison and would slip
        // past both range checks. Example: 0 is below 0.000001 and is refused.
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < MinimumScale ||
            value > MaximumScale)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Масштаб должен находиться в диапазоне от " +
                $"{MinimumScale} до {MaximumScale}.");
        }
    }

    private static void ValidateDelta(double value)
    {
        // Example: -2,000,000 lies below MinimumDelta and throws, while -5 passes.
        if (double.IsNaN(value) ||
            double.IsInfinity(value) ||
            value < MinimumDelta ||
            value > MaximumDelta)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Смещение должно находиться в диапазоне от " +
                $"{MinimumDelta} до {MaximumDelta}.");
        }
    }
}
