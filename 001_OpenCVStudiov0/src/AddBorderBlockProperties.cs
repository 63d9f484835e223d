using System;
using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Grid view of border settings. Setters clamp values as they are entered, so the margins are never
/// negative and the fill value stays within 0..255.
/// </summary>
public sealed class AddBorderBlockProperties
{
    private int top = 10;
    private int bottom = 10;
    private int left = 10;
    private int right = 10;
    /// <summary>
    /// The project's RotateBorderMode is later cast to BorderTypes, so its values must match the
    /// OpenCV border codes.
    /// </summary>
    private RotateBorderMode borderMode = RotateBorderMode.Constant;
    private double borderValue = 255.0;

    [Category("Размер полей")]
    [DisplayName("Сверху")]
    [Description("Количество добавляемых пикселей сверху.")]
    public int Top
    {
        get => top;
        // A negative margin would make CopyMakeBorder fail, so zero is the lower limit and means
        // no border on that side.
        set => top = Math.Max(0, value);
    }

    [Category("Размер полей")]
    [DisplayName("Снизу")]
    [Description("Количество добавляемых пикселей снизу.")]
    public int Bottom
    {
        get => bottom;
        set => bottom = Math.Max(0, value);
    }

    [Category("Размер полей")]
    [DisplayName("Слева")]
    [Description("Количество добавляемых пикселей слева.")]
    public int Left
    {
        get => left;
        set => left = Math.Max(0, value);
    }

    [Category("Размер полей")]
    [DisplayName("Справа")]
    [Description("Количество добавляемых пикселей справа.")]
    public int Right
    {
        get => right;
        set => right = Math.Max(0, value);
    }

    [Category("Заполнение")]
    [DisplayName("Режим")]
    [Description("Constant — постоянное значение. Replicate — повтор крайнего пикселя. Reflect — зеркальное отражение. Reflect101 — отражение без повторения крайнего пикселя.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set => borderMode = value;
    }

    [Category("Заполнение")]
    [DisplayName("Значение фона")]
    [Description("Значение заполнения в режиме Constant. 0 — чёрный, 255 — белый.")]
    public double BorderValue
    {
        get => borderValue;
        // Clamped to 0..255 because the same value fills every colour channel in Constant mode.
        set => borderValue = Math.Clamp(value, 0.0, 255.0);
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; }

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; }

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }
}
