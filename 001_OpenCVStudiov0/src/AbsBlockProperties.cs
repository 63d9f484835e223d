using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Grid view of an Abs block. Every member is read-only, so editing this object changes nothing in
/// the project block.
/// </summary>
public sealed class AbsBlockProperties
{
    [Category("Информация")]
    [DisplayName("Операция")]
    [ReadOnly(true)]
    public string Operation => "abs(src) через Cv2.ConvertScaleAbs";

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description => "Вычисляет модуль значений входного изображения и сохраняет его в 8-битном формате.";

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
