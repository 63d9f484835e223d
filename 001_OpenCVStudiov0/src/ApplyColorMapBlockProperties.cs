using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ApplyColorMapBlockProperties
{
    [Category("Параметры")]
    [DisplayName("Цветовая карта")]
    [Description("Палитра, используемая для преобразования значений яркости 0–255 в цвета.")]
    [DefaultValue(ColorMapMode.Jet)]
    public ColorMapMode ColorMap
    {
        get => colorMap;
        set => colorMap = value;
    }

    [Category("Подсказка")]
    [DisplayName("Назначение")]
    [ReadOnly(true)]
    public string Purpose => "Обычно HSV, Jet, Turbo или Parula. Структурные карты Lines, Random, Spectrum и Tab были удалены.";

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
