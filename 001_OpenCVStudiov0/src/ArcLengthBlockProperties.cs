using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class ArcLengthBlockProperties
{
    [Category("Расчёт")]
    [DisplayName("Замкнутый контур")]
    [Description("Если включено, OpenCV добавляет расстояние между последней и первой точкой контура. Для обычных контуров FindContours параметр рекомендуется оставлять включённым.")]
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
