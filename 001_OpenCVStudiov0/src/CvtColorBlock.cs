using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// ConversionMode has no initializer, so a new instance starts at the enum member whose value is
/// zero.
/// </summary>
public sealed class CvtColorBlockProperties
{
    [Category("Параметры")]
    [DisplayName("Преобразование")]
    [Description("Направление преобразования цветового пространства.")]
    public ColorConversionMode ConversionMode { get; set; }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; init; } = "";

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position { get; init; }
}

public sealed partial class CvtColorExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Shares its type key with CvtColorBlock.
    /// </summary>
    public string BlockType => CvtColorBlock.BlockType;
}
