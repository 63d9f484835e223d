using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока BitwiseNot.
/// </summary>
public sealed class BitwiseNotBlockProperties
{
    [Category("Информация")]
    [DisplayName("Операция")]
    [ReadOnly(true)]
    public string Operation => "BitwiseNot для всех 8 битов";

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description => "Побитовое отрицание. Область отсутствует, используются все 8 бит.";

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
