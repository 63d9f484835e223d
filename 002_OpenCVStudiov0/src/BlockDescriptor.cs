/*
 * Describes one kind of pipeline block: its type key, display text, category, data types and
 * placement flags. The constructor trims and stores the values. It then checks the image-source
 * rules once every property is set, because those checks read the stored properties. An invalid
 * combination throws ArgumentException, so no descriptor is ever created in a broken state.
 */
namespace OpenCVStudio_v0;

public sealed partial class BlockDescriptor
{
    public SourceImageSlot SourceSlot { get; }
    public bool IsImageSource => SourceSlot != SourceImageSlot.None;

    public BlockDescriptor(
        string blockType,
        string displayName,
        string description,
        BlockCategory category,
        BlockDataType inputType,
        BlockDataType outputType,
        bool isImplemented = false,
        bool allowMultiple = true,
        bool canMove = true,
        bool hasFileSelection = false,
        SourceImageSlot sourceSlot = SourceImageSlot.None)
    {
        // The type and display name must contain non-space text. The description may be null or
        // blank and is then stored as an empty string.
        if (string.IsNullOrWhiteSpace(blockType))
            throw new ArgumentException("Не указан тип блока.", nameof(blockType));

        if (string.IsNullOrWhiteSpace(displayName))
            throw new ArgumentException(
                "Не указано отображаемое имя блока.",
                nameof(displayName));

        BlockType = blockType.Trim();
        DisplayName = displayName.Trim();
        Description = description?.Trim() ?? string.Empty;
        Category = category;
        InputType = inputType;
        OutputType = outputType;
        IsImplemented = isImplemented;
        AllowMultiple = allowMultiple;
        CanMove = canMove;
        HasFileSelection = hasFileSelection;
        SourceSlot = sourceSlot;

        // This call must come last, because it reads InputType, OutputType, CanMove, AllowMultiple
        // and HasFileSelection, which are only set above.
        ValidateSourceConfiguration();
    }

    private void ValidateSourceConfiguration()
    {
        // Blocks that are not sources skip all source rules.
        if (SourceSlot == SourceImageSlot.None)
            return;

        if (InputType != BlockDataType.None)
        {
            throw new ArgumentException(
                $"Источник «{DisplayName}» не должен иметь входной тип данных.");
        }

        if (OutputType != BlockDataType.Image)
        {
            throw new ArgumentException(
                $"Источник «{DisplayName}» должен выдавать изображение.");
        }

        // CanMove and AllowMultiple default to true, so a Main source must pass both as false
        // explicitly or construction fails.
        if (SourceSlot == SourceImageSlot.Main && CanMove)
        {
            throw new ArgumentException(
                $"Основной источник «{DisplayName}» не должен быть перемещаемым.");
        }

        if (SourceSlot == SourceImageSlot.Main && AllowMultiple)
        {
            throw new ArgumentException(
                $"Основной источник «{DisplayName}» не должен разрешать несколько экземпляров.");
        }

        // Every source, main or otherwise, must allow choosing a file.
        if (!HasFileSelection)
        {
            throw new ArgumentException(
                $"Источник «{DisplayName}» должен иметь выбор файла.");
        }
    }

    public override string ToString()
    {
        // Unimplemented blocks get the suffix " [позже]", so a display name Blur is shown as "Blur
        // [позже]".
        var suffix = IsImplemented ? string.Empty : " [позже]";
        return DisplayName + suffix;
    }
}
