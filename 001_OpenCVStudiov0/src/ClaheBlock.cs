using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// ClipLimit bounds how much each tile's histogram may amplify contrast. The image is split into
/// TileGridWidth × TileGridHeight tiles; for example, 8 × 8 gives 64 tiles.
/// </summary>
public sealed class ClaheBlockProperties
{
    [Category("Контраст")]
    [DisplayName("Ограничение контраста")]
    [Description("Ограничивает усиление локального контраста. Обычные значения: от 1,0 до 5,0.")]
    public double ClipLimit { get; set; }

    [Category("Локальные области")]
    [DisplayName("Областей по ширине")]
    [Description("Количество локальных областей по ширине изображения.")]
    public int TileGridWidth { get; set; }

    [Category("Локальные области")]
    [DisplayName("Областей по высоте")]
    [Description("Количество локальных областей по высоте изображения.")]
    public int TileGridHeight { get; set; }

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

public sealed partial class ClaheExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Shares its type key with ClaheBlock.
    /// </summary>
    public string BlockType => ClaheBlock.BlockType;
}
