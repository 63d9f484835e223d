/*
 * Shows the Translate block's shift, canvas, interpolation and border settings in a property grid
 * and stores them through ProjectManager. The constructor loads all six parameters with their
 * defaults. Each setter first validates, then returns if the value is unchanged, then updates the
 * field and writes the same key. An invalid value throws before the field or the project changes,
 * so this object never writes a value that TranslateExecutor.ValidateParameters would reject.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class TranslateBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;
    private int shiftX;
    private int shiftY;
    private bool expandCanvas;
    private ResizeInterpolation interpolation;
    private RotateBorderMode borderMode;
    private double borderValue;

    public TranslateBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // Loaded values are not range-checked here; the defaults match those TranslateExecutor
        // uses.
        shiftX = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ShiftX",
            0);

        shiftY = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ShiftY",
            0);

        expandCanvas = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ExpandCanvas",
            false);

        interpolation = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Interpolation",
            ResizeInterpolation.Linear);

        borderMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BorderMode",
            RotateBorderMode.Constant);

        borderValue = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BorderValue",
            0.0);
    }

    [Category("Сдвиг")]
    [DisplayName("Сдвиг X")]
    [Description("Сдвиг по горизонтали в пикселях. Положительное значение — вправо, отрицательное — влево.")]
    public int ShiftX
    {
        get => shiftX;
        set
        {
            // Validation comes first, so 200000 throws and leaves both the field and the stored
            // value untouched.
            ValidateShift(value, "Сдвиг X");
            if (shiftX == value) return;
            shiftX = value;
            projectManager.SetBlockParameter(projectBlock.Id, "ShiftX", value);
        }
    }

    [Category("Сдвиг")]
    [DisplayName("Сдвиг Y")]
    [Description("Сдвиг по вертикали в пикселях. Положительное значение — вниз, отрицательное — вверх.")]
    public int ShiftY
    {
        get => shiftY;
        set
        {
            ValidateShift(value, "Сдвиг Y");
            if (shiftY == value) return;
            shiftY = value;
            projectManager.SetBlockParameter(projectBlock.Id, "ShiftY", value);
        }
    }

    [Category("Сдвиг")]
    [DisplayName("Расширять холст")]
    [Description("Добавляет поле со стороны сдвига, чтобы изображение не обрезалось.")]
    public bool ExpandCanvas
    {
        get => expandCanvas;
        set
        {
            // This only changes the output size in TranslateExecutor: with it on, a 100-pixel-wide
            // image shifted by 30 becomes 130 wide instead of losing 30 columns.
            if (expandCanvas == value) return;
            expandCanvas = value;
            projectManager.SetBlockParameter(projectBlock.Id, "ExpandCanvas", value);
        }
    }

    [Category("Качество")]
    [DisplayName("Интерполяция")]
    [Description("Linear подходит для обычных изображений. Nearest рекомендуется для бинарных масок.")]
    public ResizeInterpolation Interpolation
    {
        get => interpolation;
        set
        {
            // Enum.IsDefined rejects an integer cast to the enum that matches no named member.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(nameof(value), value, "Неизвестный режим интерполяции.");
            if (interpolation == value) return;
            interpolation = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Interpolation",
                value);
        }
    }

    [Category("Границы")]
    [DisplayName("Заполнение")]
    [Description("Способ заполнения свободной области после сдвига.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set
        {
            // Same membership check as Interpolation, applied to border modes.
            if (!Enum.IsDefined(value))
                throw new ArgumentOutOfRangeException(nameof(value), value, "Неизвестный режим заполнения.");
            if (borderMode == value) return;
            borderMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "BorderMode", value);
        }
    }

    [Category("Границы")]
    [DisplayName("Значение фона")]
    [Description("Значение фона в режиме Constant. 0 — чёрный, 255 — белый.")]
    public double BorderValue
    {
        get => borderValue;
        set
        {
            // NaN needs its own test because every comparison with NaN is false, so it would pass
            // both range checks; 0 and 255 themselves are allowed.
            if (double.IsNaN(value) || double.IsInfinity(value) || value < 0 || value > 255)
                throw new ArgumentOutOfRangeException(nameof(value), value, "Значение фона должно быть от 0 до 255.");
            // Values that differ by less than double.Epsilon count as unchanged and are not
            // written.
            if (Math.Abs(borderValue - value) < double.Epsilon) return;
            borderValue = value;
            projectManager.SetBlockParameter(projectBlock.Id, "BorderValue", value);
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
    /// The bounds are inclusive and match the shift limits in TranslateExecutor.ValidateParameters.
    /// </summary>
    private static void ValidateShift(int value, string parameterName)
    {
        if (value < -100_000 || value > 100_000)
            throw new ArgumentOutOfRangeException(nameof(value), value, $"{parameterName} должен быть от -100000 до 100000.");
    }
}
