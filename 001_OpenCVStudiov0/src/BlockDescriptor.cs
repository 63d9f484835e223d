namespace OpenCVStudio_v0;

public sealed partial class BlockDescriptor
{
    /// <summary>
    /// For object initialisers such as the block list of BlockLibraryController.
    /// </summary>
    public BlockDescriptor()
    {
    }

    /// <summary>
    /// Уникальный тип блока, совпадающий с именем вкладки .oning.
    /// Например: Resize, ApproxPolyDP.
    /// </summary>
    public string BlockType { get; init; } = "";

    /// <summary>
    /// Человеческое имя. Сейчас совпадает с BlockType.
    /// </summary>
    public string DisplayName { get; init; } = "";

    /// <summary>
    /// Текстовое описание, как на вашей схеме:
    /// что делает блок, вход/выход, ограничения.
    /// </summary>
    public string Description { get; init; } = "";

    /// <summary>
    /// Категория по смыслу:
    /// геометрия, фильтры, контуры, выходы и т.д.
    /// </summary>
    public BlockCategory Category { get; init; }

    /// <summary>
    /// Какой тип данных может принимать блок.
    /// </summary>
    public BlockDataType InputType { get; init; }

    /// <summary>
    /// Какой тип данных выдаёт блок.
    /// </summary>
    public BlockDataType OutputType { get; init; }

    /// <summary>
    /// Реализован ли обработчик блока.
    /// Блоки из схемы, но ещё не включённые в Pipeline, будут false.
    /// </summary>
    public bool IsImplemented { get; init; }

    /// <summary>
    /// Может ли блок присутствовать несколько раз.
    /// Для блоков вывода можно разрешить два, например SaveImage и SaveContours.
    /// </summary>
    public bool AllowMultiple { get; init; }

    /// <summary>
    /// Можно ли перемещать блок выше/ниже.
    /// </summary>
    public bool CanMove { get; init; }

    /// <summary>
    /// Требует ли блок выбора отдельного файла:
    /// MaskImage, CameraMatrix, DistortionCoefficients, BrightnessMap, OffsetMap, ContourFilePath.
    /// </summary>
    public bool HasFileSelection { get; init; }
}
