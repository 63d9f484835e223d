using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class BilateralFilterBlockProperties
{
    [Category("Фильтр")]
    [DisplayName("Диаметр")]
    [Description("Размер области фильтра.")]
    public int Diameter
    {
        get => diameter;
        // Limited to 1..99, so a non-positive diameter is never passed, since that would make
        // OpenCV derive it from SigmaSpace.
        set => diameter = Math.Clamp(value, 1, 99);
    }

    [Category("Фильтр")]
    [DisplayName("Sigma Color")]
    [Description("Степень сглаживания по цвету.")]
    public double SigmaColor
    {
        get => sigmaColor;
        set => sigmaColor = Math.Max(0.0, value);
    }

    [Category("Фильтр")]
    [DisplayName("Sigma Space")]
    [Description("Степень сглаживания по расстоянию.")]
    public double SigmaSpace
    {
        get => sigmaSpace;
        set => sigmaSpace = Math.Max(0.0, value);
    }

    [Category("Границы")]
    [DisplayName("Обработка границ")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;
        set => borderMode = value;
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
