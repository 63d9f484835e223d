using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

public sealed partial class AdaptiveThresholdBlockProperties
{
    [Category("Алгоритм")]
    [DisplayName("Метод")]
    [Description("Способ расчёта локального порога.")]
    public AdaptiveThresholdMethodMode Method
    {
        get => method;
        set => method = value;
    }

    [Category("Алгоритм")]
    [DisplayName("Тип порога")]
    [Description("Обычная или инвертированная бинаризация.")]
    public AdaptiveThresholdTypeMode ThresholdType
    {
        get => thresholdType;
        set => thresholdType = value;
    }

    [Category("Порог")]
    [DisplayName("Максимальное значение")]
    [Description("Значение белого пикселя после бинаризации.")]
    public double MaxValue
    {
        get => maxValue;
        // Clamped to the 8-bit range, so the white level after thresholding stays within 0..255.
        set => maxValue = Math.Clamp(value, 0.0, 255.0);
    }

    [Category("Локальная область")]
    [DisplayName("Размер блока")]
    [Description("Нечётный размер локальной области, например 3, 5, 11 или 21.")]
    public int BlockSize
    {
        get => blockSize;
        // OR with 1 forces an odd value and Max keeps it at least 3, because AdaptiveThreshold
        // needs an odd window larger than 1. For example, 4 becomes 5, 10 becomes 11, and 0 or 1
        // become 3.
        set => blockSize = Math.Max(3, value | 1);
    }

    [Category("Локальная область")]
    [DisplayName("Поправка C")]
    [Description("Значение, вычитаемое из вычисленного локального порога.")]
    public double C
    {
        get => c;
        // C is subtracted from the local mean, so values beyond ±255 would only saturate an 8-bit
        // result.
        set => c = Math.Clamp(value, -255.0, 255.0);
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
