using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

public sealed partial class AddScalarBlockProperties
{
    [Category("Параметры")]
    [DisplayName("Значение")]
    [Description("Значение, добавляемое к каждому пикселю.")]
    public double Value
    {
        get => value;
        // Written through this.value, because the property keyword value is the same name as the
        // backing field.
        set => this.value = value;
    }

    [Category("Информация")]
    [DisplayName("Описание")]
    [ReadOnly(true)]
    public string Description => "Добавляет указанное значение к каждому пикселю и для каждого канала без переполнения.";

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
