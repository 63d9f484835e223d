/*
 * Lets the user edit one morphology block's operation, kernel shape, kernel width and height, and
 * iteration count, with its name, type and position shown read-only. The constructor reads each
 * value once, under the same keys the setters write, with defaults Open, Rectangle, 3, 3 and 1,
 * and does not validate them. Each setter checks its input first where a rule applies and returns
 * early when the value is unchanged. Otherwise it updates the field and the stored parameter
 * together. MorphologyBlockExecutorAdapter overwrites the Operation key before running, so for
 * blocks run through it the operation edited here is replaced at execution.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class MorphologyBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// The fields mirror the stored parameters, so getters do not query the project manager.
    /// </summary>
    private MorphologyOperationMode operation;
    private MorphologyKernelShape kernelShape;
    private int kernelWidth;
    private int kernelHeight;
    private int iterations;

    public MorphologyBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(
                nameof(projectBlock));

        // Stored values are read here without checks, so an even or out-of-range width from
        // storage is shown until the user edits it.
        operation =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Operation",
                MorphologyOperationMode.Open);

        kernelShape =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelShape",
                MorphologyKernelShape.Rectangle);

        kernelWidth =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelWidth",
                3);

        kernelHeight =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelHeight",
                3);

        iterations =
            projectManager.GetBlockParameter(
                projectBlock.Id,
                "Iterations",
                1);
    }

    // ============================================================
    // Операция
    // ============================================================

    [Category("Операция")]
    [DisplayName("Тип операции")]
    [Description("Тип морфологической обработки.")]
    public MorphologyOperationMode Operation
    {
        get => operation;
        set
        {
            // Returns before writing when the operation is unchanged.
            if (operation == value)
                return;

            operation = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Operation",
                value);
        }
    }

    // ============================================================
    // Ядро
    // ============================================================

    [Category("Ядро")]
    [DisplayName("Форма ядра")]
    [Description("Rectangle, Ellipse или Cross.")]
    public MorphologyKernelShape KernelShape
    {
        get => kernelShape;
        set
        {
            if (kernelShape == value)
                return;

            kernelShape = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelShape",
                value);
        }
    }

    [Category("Ядро")]
    [DisplayName("Ширина")]
    [Description("Ширина структурного элемента.")]
    public int KernelWidth
    {
        get => kernelWidth;
        set
        {
            // Validation comes before the equality check, so a rejected size throws with the field
            // and the stored parameter unchanged.
            ValidateKernelSize(
                value,
                "Ширина ядра");

            if (kernelWidth == value)
                return;

            kernelWidth = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelWidth",
                value);
        }
    }

    [Category("Ядро")]
    [DisplayName("Высота")]
    [Description("Высота структурного элемента.")]
    public int KernelHeight
    {
        get => kernelHeight;
        set
        {
            // Height uses the same rule as width, with its own name in the message.
            ValidateKernelSize(
                value,
                "Высота ядра");

            if (kernelHeight == value)
                return;

            kernelHeight = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelHeight",
                value);
        }
    }

    // ============================================================
    // Выполнение
    // ============================================================

    [Category("Выполнение")]
    [DisplayName("Количество повторов")]
    [Description("Сколько раз будет выполнена операция.")]
    public int Iterations
    {
        get => iterations;
        set
        {
            // The range is inclusive: 1 and 100 are accepted, while 0 and 101 throw before any
            // state changes.
            if (value < 1 || value > 100)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Количество повторов должно быть от 1 до 100.");
            }

            if (iterations == value)
                return;

            iterations = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Iterations",
                value);
        }
    }

    // ============================================================
    // Блок
    // ============================================================

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// Order 0 displays as position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    /// <summary>
    /// Checks the range first, then parity: 256 fails the range check, 2 passes it but fails as
    /// even, and odd values 1 through 255 pass, so a width of 1 is valid.
    /// </summary>
    private static void ValidateKernelSize(
        int value,
        string parameterName)
    {
        if (value < 1 || value > 255)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"{parameterName} должна быть от 1 до 255.");
        }

        if (value % 2 == 0)
        {
            throw new ArgumentException(
                $"{parameterName} должна быть нечётной.");
        }
    }
}
