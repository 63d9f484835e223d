using System;
using System.ComponentModel;
using System.Drawing.Design;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class BoxFilterBlockProperties
{
    [Category("Размер ядра")]
    [DisplayName("Ширина")]
    [Description("Ширина прямоугольного окна фильтра. Допускаются чётные и нечётные значения.")]
    [DefaultValue(3)]
    public int KernelWidth
    {
        get => kernelWidth;
        // Even sizes are allowed here, unlike Blur, because BoxFilter has no odd-size requirement.
        // The range is kept to 1..99.
        set => kernelWidth = Math.Clamp(value, 1, 99);
    }

    [Category("Размер ядра")]
    [DisplayName("Высота")]
    [Description("Высота прямоугольного окна фильтра. Допускаются чётные и нечётные значения.")]
    [DefaultValue(3)]
    public int KernelHeight
    {
        get => kernelHeight;
        set => kernelHeight = Math.Clamp(value, 1, 99);
    }

    [Category("Параметры")]
    [DisplayName("Нормализация")]
    [Description("True — вычисляется среднее значение. False — вычисляется сумма значений внутри окна.")]
    [DefaultValue(true)]
    public bool Normalize
    {
        get => normalize;
        set => normalize = value;
    }

    [Category("Параметры")]
    [DisplayName("Обработка границ")]
    [Description("Способ получения недостающих пикселей около краёв изображения.")]
    [DefaultValue(BoxFilterBorderMode.Default)]
    public BoxFilterBorderMode BorderMode
    {
        get => borderMode;
        set => borderMode = value;
    }

    [Category("Подсказка")]
    [DisplayName("Режим")]
    [ReadOnly(true)]
    public string OperationMode => normalize ? "Нормализованный BoxFilter" : "Суммирование внутри окна";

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
