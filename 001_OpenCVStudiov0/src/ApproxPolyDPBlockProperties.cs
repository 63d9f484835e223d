using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ApproxPolyDPBlockProperties
{
    [Category("Аппроксимация")]
    [DisplayName("Режим точности")]
    [Description("Pixels — точность задаётся в пикселях. PerimeterPercent — точность задаётся в процентах от периметра каждого контура.")]
    public ApproxPolyDPEpsilonMode EpsilonMode
    {
        get => epsilonMode;
        set => epsilonMode = value;
    }

    [Category("Аппроксимация")]
    [DisplayName("Точность Epsilon")]
    [Description("Допустимое отклонение упрощённого контура. В режиме Pixels значение задаётся в пикселях. В режиме PerimeterPercent — в процентах от периметра контура. Чем больше значение, тем меньше точек останется.")]
    public double Epsilon
    {
        get => epsilon;
        // Negative tolerance is not allowed; 0 keeps every contour point.
        set => epsilon = Math.Max(0.0, value);
    }

    [Category("Аппроксимация")]
    [DisplayName("Замкнутый контур")]
    [Description("Указывает, является ли аппроксимируемый контур замкнутым. Для результатов FindContours обычно следует оставить значение True.")]
    public bool Closed
    {
        get => closed;
        set => closed = value;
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
