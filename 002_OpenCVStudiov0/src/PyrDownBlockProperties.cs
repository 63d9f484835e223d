/*
 * Exposes a PyrDown block's Levels and BorderMode to a property grid. The constructor loads both
 * through ProjectManager, defaulting to 1 and Reflect101. Each setter validates the value, skips
 * an unchanged one, and writes through SetBlockParameter, which marks the project modified. Unlike
 * the clamping Pow setter, invalid input throws, so nothing is stored. Values loaded in the
 * constructor are not validated and are shown as stored until edited.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Предоставляет свойства блока PyrDown для отображения
/// и редактирования в сетке свойств.
/// Property-grid view of a PyrDown block; member names double as parameter names read by the
/// executor.
/// </summary>
public sealed partial class PyrDownBlockProperties
{
    /// <summary>
    /// Inclusive bounds checked by ValidateLevels.
    /// </summary>
    private const int MinimumLevels = 1;
    private const int MaximumLevels = 8;

    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private int levels;
    private RotateBorderMode borderMode;

    public PyrDownBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        // A missing or unparsable value falls back to 1.
        levels = projectManager.GetBlockParameter(
            projectBlock.Id,
            "Levels",
            MinimumLevels);

        // Stored as the enum name and parsed back ignoring case.
        borderMode = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);
    }

    [Category("Пирамида изображения")]
    [DisplayName("Количество уровней")]
    [Description(
        "Количество последовательных уменьшений изображения. " +
        "Каждый уровень уменьшает ширину и высоту примерно в два раза. " +
        "Допустимый диапазон: от 1 до 8.")]
    public int Levels
    {
        get => levels;

        set
        {
            // Validation throws before any state changes, e.g. 9 leaves both the cache and the
            // stored parameter untouched.
            ValidateLevels(value);

            if (levels == value)
                return;

            levels = value;

            // The int is stored as invariant text, e.g. 3 as "3".
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "Levels",
                value);
        }
    }

    [Category("Границы изображения")]
    [DisplayName("Обработка границ")]
    [Description(
        "Способ вычисления пикселей за пределами изображения. " +
        "Для PyrDown режим Constant не поддерживается.")]
    public RotateBorderMode BorderMode
    {
        get => borderMode;

        set
        {
            // Rejects integers that name no member as well as Constant, before anything is cached
            // or stored.
            ValidateBorderMode(value);

            if (borderMode == value)
                return;

            borderMode = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [Description("Название блока в конвейере обработки.")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [Description("Внутренний идентификатор типа блока.")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [Description("Положение блока в конвейере обработки.")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    private static void ValidateLevels(int value)
    {
        if (value < MinimumLevels || value > MaximumLevels)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Количество уровней должно находиться " +
                $"в диапазоне от {MinimumLevels} до {MaximumLevels}.");
        }
    }

    private static void ValidateBorderMode(RotateBorderMode value)
    {
        // Catches integers cast to the enum that match no named member.
        if (!Enum.IsDefined(value))
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                "Неизвестный режим обработки границ.");
        }

        // Constant is a named member that IsDefined accepts, so it needs its own check.
        if (value == RotateBorderMode.Constant)
        {
            throw new ArgumentException(
                "Режим Constant не поддерживается блоком PyrDown.",
                nameof(value));
        }
    }
}
