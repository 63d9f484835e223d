/*
 * Exposes the Scharr gradient parameters of one project block to a PropertyGrid: direction, scale,
 * offset, gray conversion and border handling. The constructor loads each value from
 * ProjectManager with a default. Each setter validates the value, updates its field and writes
 * through SetBlockParameter only when the value changes. Keys, defaults and numeric limits match
 * those of ScharrExecutor, so any value accepted here also passes the executor's checks.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// PropertyGrid-объект параметров блока оператора Шарра.
/// </summary>
public sealed class ScharrBlockProperties
{
    /// <summary>
    /// Inclusive scale bounds, so 0 and negative factors are refused. They duplicate the constants
    /// in ScharrExecutor and must be changed together with them.
    /// </summary>
    private const double MinimumScale = 0.000001;
    private const double MaximumScale = 10000.0;

    /// <summary>
    /// Inclusive offset bounds, also duplicated in ScharrExecutor and to be changed together with
    /// it.
    /// </summary>
    private const double MinimumDelta = -1000000.0;
    private const double MaximumDelta = 1000000.0;

    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached parameter values returned by the getters; only the constructor and the setters change
    /// them.
    /// </summary>
    private SobelDirection direction;
    private double scale;
    private double delta;
    private bool convertToGray;
    private RotateBorderMode borderMode;

    /// <summary>
    /// Направление вычисления градиента.
    /// </summary>
    [Category("Градиент")]
    [DisplayName("Направление")]
    [Description("Направление вычисления градиента. X выделяет вертикальные границы, Y выделяет горизонтальные границы, Both объединяет оба направления.")]
    public SobelDirection Direction
    {
        get => direction;
        set
        {
            // Rejects integer values cast to SobelDirection that name no member; the executor
            // would reject them as well.
            if (!Enum.IsDefined(value))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Неизвестное направление оператора Шарра.");
            }

            if (direction == value)
                return;

            direction = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Direction", value);
        }
    }

    /// <summary>
    /// Масштаб вычисленного градиента.
    /// </summary>
    [Category("Градиент")]
    [DisplayName("Масштаб")]
    [Description("Множитель вычисленного градиента. Стандартное значение — 1.")]
    public double Scale
    {
        get => scale;
        set
        {
            // Throws before the cache is touched, so a rejected value leaves the previous scale in
            // place.
            ValidateScale(value);

            // Only an exactly equal value skips the write, because no nonzero difference between
            // doubles is below double.Epsilon.
            if (Math.Abs(scale - value) < double.Epsilon)
                return;

            scale = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Scale", value);
        }
    }

    /// <summary>
    /// Значение, добавляемое к результату.
    /// </summary>
    [Category("Градиент")]
    [DisplayName("Смещение")]
    [Description("Значение, добавляемое к вычисленному градиенту. Обычно используется значение 0.")]
    public double Delta
    {
        get => delta;
        set
        {
            // Same pattern as Scale, with the range [MinimumDelta, MaximumDelta].
            ValidateDelta(value);

            if (Math.Abs(delta - value) < double.Epsilon)
                return;

            delta = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Delta", value);
        }
    }

    /// <summary>
    /// Автоматически преобразовать вход в оттенки серого.
    /// </summary>
    [Category("Входное изображение")]
    [DisplayName("Преобразовать в серый")]
    [Description("Если включено, цветное изображение автоматически преобразуется в оттенки серого перед вычислением градиента.")]
    public bool ConvertToGray
    {
        get => convertToGray;
        set
        {
            if (convertToGray == value)
                return;

            convertToGray = value;
            projectManager.SetBlockParameter(projectBlock.Id, "ConvertToGray", value);
        }
    }

    /// <summary>
    /// Способ обработки границ изображения.
    ///
    /// Использует существующий перечень RotateBorderMode, чтобы режимы для
    /// поворота и для оператора Шарра совпадали и не дублировались.
    /// </summary>
    [Category("Границы изображения")]
    [DisplayName("Обработка границ")]
    [Description("Определяет способ вычисления отсутствующих пикселей за пределами изображения.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set
        {
            // Undefined enum values are refused here, so only the four declared border modes reach
            // the project.
            if (!Enum.IsDefined(value))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Неизвестный режим обработки границ.");
            }

            if (borderMode == value)
                return;

            borderMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "BorderMode", value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [Description("Название блока в конвейере обработки.")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [Description("Внутренний идентификатор типа блока.")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [Description("Положение блока в конвейере обработки.")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    public ScharrBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // Defaults when nothing is stored are both directions, scale 1, delta 0, gray conversion
        // on and Reflect101 borders, the same as in ScharrExecutor. The key BorderMode also exists
        // for rotation blocks, where its default is Constant instead.
        direction = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Direction",
            SobelDirection.Both);

        scale = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Scale",
            1.0);

        delta = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Delta",
            0.0);

        convertToGray = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ConvertToGray",
            true);

        borderMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);
    }

    /// <summary>
    /// NaN is tested explicitly because it makes both range comparisons false.
    /// </summary>
    private static void ValidateScale(double value)
    {
        if (double.IsNaN(value)
            || double.IsInfinity(value)
            || value < MinimumScale
            || value > MaximumScale)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Масштаб должен находиться в диапазоне от {MinimumScale} до {MaximumScale}.");
        }
    }

    private static void ValidateDelta(double value)
    {
        // Same structure as ValidateScale, so NaN and infinities are refused along with
        // out-of-range offsets.
        if (double.IsNaN(value)
            || double.IsInfinity(value)
            || value < MinimumDelta
            || value > MaximumDelta)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Смещение должно находиться в диапазоне от {MinimumDelta} до {MaximumDelta}.");
        }
    }
}
