/*
 * Exposes the six rotation parameters of one project block to a PropertyGrid. The constructor
 * reads each value from ProjectManager with a default. Each setter validates the new value, caches
 * it in a field and writes it back through SetBlockParameter under the same key string. A setter
 * that receives the value it already holds returns before writing, so only real changes reach the
 * project. The keys and defaults match those RotateExecutor reads, so the grid shows the values
 * the executor will use.
 */
namespace OpenCVStudio_v0;

using System;
using System.ComponentModel;

/// <summary>
/// Адаптер параметров блока поворота.
///
/// PropertyGrid выводит русскоязычные категории, названия, подсказки,
/// выпадающие списки и диапазоны числовых значений. Отрицательное значение
/// угла показывается как разрешённое и отображает направление поворота.
/// </summary>
public sealed class RotateBlockProperties
{
    /// <summary>
    /// Store that persists every parameter; each setter writes through it, keyed by the block's Id.
    /// </summary>
    private readonly ProjectManager projectManager;
    /// <summary>
    /// Supplies the Id used as the key for every parameter read and write, and the values of the
    /// read-only Блок properties.
    /// </summary>
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// Cached copies of the stored parameters, filled by the constructor. Getters return these
    /// without asking the project again, so a value changed in the project by other code is not
    /// shown until a new instance is built.
    /// </summary>
    private double angle;
    private double scale;
    private bool expandCanvas;
    private ResizeInterpolation interpolation;
    private RotateBorderMode borderMode;
    private double borderValue;

    /// <summary>
    /// Угол поворота в градусах.
    /// </summary>
    [Category("Поворот")]
    [DisplayName("Угол, °")]
    [Description("Положительное значение поворачивает изображение против часовой стрелки, отрицательное — по часовой.")]
    public double Angle
    {
        get => angle;
        set
        {
            // NaN and infinities are rejected; any finite angle is accepted, including negative
            // values and values beyond ±360.
            ValidateFinite(value, "Угол");

            // double.Epsilon is the smallest positive double, so this holds only when the new
            // value equals the cached one exactly; re-entering the same angle skips
            // SetBlockParameter.
            if (Math.Abs(angle - value) < double.Epsilon)
                return;

            angle = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Angle", value);
        }
    }

    /// <summary>
    /// Масштаб выходного изображения.
    /// </summary>
    [Category("Поворот")]
    [DisplayName("Масштаб")]
    [Description("Масштаб изображения во время поворота. 1,0 сохраняет исходный масштаб.")]
    public double Scale
    {
        get => scale;
        set
        {
            // The accepted range is (0, 100]. The IsNaN test is needed because NaN makes both
            // comparisons false and would otherwise pass. RotateExecutor applies the same bounds.
            if (double.IsNaN(value)
                || double.IsInfinity(value)
                || value <= 0
                || value > 100)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Масштаб должен быть больше 0 и не превышать 100.");
            }

            // As with Angle, only an exactly equal value skips the write.
            if (Math.Abs(scale - value) < double.Epsilon)
                return;

            scale = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Scale", value);
        }
    }

    /// <summary>
    /// Расширять холст так, чтобы повёрнутое изображение не обрезалось.
    /// </summary>
    [Category("Поворот")]
    [DisplayName("Расширять холст")]
    [Description("Увеличивает размер результата так, чтобы повёрнутое изображение не обрезалось по краям.")]
    public bool ExpandCanvas
    {
        get => expandCanvas;
        set
        {
            if (expandCanvas == value)
                return;

            expandCanvas = value;
            projectManager.SetBlockParameter(projectBlock.Id, "ExpandCanvas", value);
        }
    }

    /// <summary>
    /// Метод интерполяции.
    /// </summary>
    [Category("Качество")]
    [DisplayName("Интерполяция")]
    [Description("Способ вычисления пикселей при повороте. Linear подходит для большинства изображений, Nearest — для бинарных масок.")]
    public ResizeInterpolation Interpolation
    {
        get => interpolation;
        set
        {
            // Enum.IsDefined rejects any value cast from an integer that names no declared member,
            // before the cache or the project is touched.
            if (!Enum.IsDefined(value))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Неизвестный режим интерполяции.");
            }

            if (interpolation == value)
                return;

            interpolation = value;
            projectManager.SetBlockParameter(projectBlock.Id, "Interpolation", value);
        }
    }

    /// <summary>
    /// Режим заполнения областей, появившихся после поворота.
    /// </summary>
    [Category("Границы")]
    [DisplayName("Заполнение")]
    [Description("Способ заполнения областей, появившихся после поворота.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set
        {
            if (!Enum.IsDefined(value))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Неизвестный режим заполнения границ.");
            }

            if (borderMode == value)
                return;

            borderMode = value;
            projectManager.SetBlockParameter(projectBlock.Id, "BorderMode", value);
        }
    }

    /// <summary>
    /// Значение фона для режима Constant.
    /// </summary>
    [Category("Границы")]
    [DisplayName("Значение фона")]
    [Description("Значение заполнения границ в режиме Constant. 0 — чёрный, 255 — белый.")]
    public double BorderValue
    {
        get => borderValue;
        set
        {
            ValidateFinite(value, "Значение фона");

            // Checked after ValidateFinite, so NaN never reaches these comparisons. The executor
            // puts this value into every channel, so for a color image 0 fills with black and 255
            // with white.
            if (value < 0 || value > 255)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Значение фона должно быть от 0 до 255.");
            }

            if (Math.Abs(borderValue - value) < double.Epsilon)
                return;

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

    public RotateBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        // Both null checks run before the parameter reads below, which dereference
        // projectBlock.Id.
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(
                nameof(projectBlock));

        // Defaults used when the project holds no value are angle 0, scale 1, expansion on, Linear
        // interpolation and a Constant border of 0. They equal the defaults RotateExecutor passes;
        // if they differed, a block never edited would show one setting and render with another.
        angle = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Angle",
            0.0);

        scale = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Scale",
            1.0);

        expandCanvas = projectManager.GetBlockParameter(
            projectBlock.Id,
            "ExpandCanvas",
            true);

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

    private static void ValidateFinite(
        double value,
        string parameterName)
    {
        if (double.IsNaN(value)
            || double.IsInfinity(value))
        {
            // Throws ArgumentException rather than ArgumentOutOfRangeException, naming the
            // parameter in Russian. Angle and BorderValue call this before any other check, so a
            // rejected value leaves the cached one unchanged.
            throw new ArgumentException(
                $"{parameterName} содержит недопустимое значение.");
        }
    }
}
