using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class BlurBlockProperties
{
    [Category("Размытие")]
    [DisplayName("Тип")]
    [Description("Способ размытия изображения.")]
    public BlurTypeMode BlurType
    {
        get => blurType;
        set => blurType = value;
    }

    [Category("Ядро")]
    [DisplayName("Ширина")]
    [Description("Ширина ядра фильтра.")]
    public int KernelWidth
    {
        get => kernelWidth;
        // Forces odd sizes within 1..99, because Gaussian and median kernels must be odd. For
        // example, 4 becomes 5 and 0 becomes 1.
        set => kernelWidth = Math.Clamp((value / 2) * 2 + 1, 1, 99);
    }

    [Category("Ядро")]
    [DisplayName("Высота")]
    [Description("Высота ядра фильтра.")]
    public int KernelHeight
    {
        get => kernelHeight;
        set => kernelHeight = Math.Clamp((value / 2) * 2 + 1, 1, 99);
    }

    [Category("Gaussian / Bilateral")]
    [DisplayName("Sigma X")]
    [Description("Параметр сглаживания для Gaussian и Bilateral.")]
    public double SigmaX
    {
        get => sigmaX;
        // 0 lets GaussianBlur derive sigma from the kernel size.
        set => sigmaX = Math.Max(0.0, value);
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
