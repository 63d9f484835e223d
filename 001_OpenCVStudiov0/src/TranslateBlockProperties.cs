/*
 * Holds a translate block's parameters for a property editor: pixel shifts, canvas expansion,
 * interpolation and border filling, plus the read-only block name, type and position. The defaults
 * match the fallbacks TranslateExecutor uses when a property is missing.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class TranslateBlockProperties
{
    [Category("Сдвиг")]
    [DisplayName("Сдвиг X")]
    [Description("Сдвиг по горизонтали в пикселях. Положительное значение — вправо, отрицательное — влево.")]
    public int ShiftX { get; set; } = 20;

    [Category("Сдвиг")]
    [DisplayName("Сдвиг Y")]
    [Description("Сдвиг по вертикали в пикселях. Положительное значение — вниз, отрицательное — вверх.")]
    public int ShiftY { get; set; } = 0;

    /// <summary>
    /// When true, each axis grows by the absolute shift. For example, a 100-pixel-wide image
    /// shifted by -20 becomes 120 pixels wide.
    /// </summary>
    [Category("Сдвиг")]
    [DisplayName("Расширять холст")]
    [Description("Добавляет поле со стороны сдвига, чтобы изображение не обрезалось.")]
    public bool ExpandCanvas { get; set; } = false;

    [Category("Качество")]
    [DisplayName("Интерполяция")]
    [Description("Linear подходит для обычных изображений. Nearest рекомендуется для бинарных масок.")]
    public ResizeInterpolation Interpolation { get; set; } = ResizeInterpolation.Linear;

    [Category("Границы")]
    [DisplayName("Заполнение")]
    [Description("Способ заполнения свободной области после сдвига.")]
    public RotateBorderMode BorderMode { get; set; } = RotateBorderMode.Constant;

    /// <summary>
    /// Passed as Scalar.All, so every channel gets this same value.
    /// </summary>
    [Category("Границы")]
    [DisplayName("Значение фона")]
    [Description("Значение фона в режиме Constant. 0 — чёрный, 255 — белый.")]
    public double BorderValue { get; set; } = 0;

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
