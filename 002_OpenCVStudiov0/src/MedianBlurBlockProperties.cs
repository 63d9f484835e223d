/*
 * Exposes one median blur block's kernel size for editing, with the block's name, type and
 * position shown alongside as read-only values. The System.ComponentModel attributes give each
 * property its category, label and help text. The constructor reads the stored KernelSize once.
 * The setter validates each new value, keeps the field and the stored parameter in step, and
 * writes only when the value changes. MedianBlurExecutor applies the same bounds and odd-only rule
 * again when it runs.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed partial class MedianBlurBlockProperties
{
    /// <summary>
    /// These are the same bounds as in MedianBlurExecutor; changing one without the other lets the
    /// grid accept sizes the executor rejects, or the reverse.
    /// </summary>
    private const int MinimumKernelSize = 3;
    private const int MaximumKernelSize = 99;

    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;
    private int kernelSize;

    public MedianBlurBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager =
            projectManager ?? throw new ArgumentNullException(
                nameof(projectManager));

        this.projectBlock =
            projectBlock ?? throw new ArgumentNullException(
                nameof(projectBlock));

        // Read once with 5 as the default, the same default MedianBlurExecutor passes. The value
        // is not validated here, so a stored even or out-of-range number is shown until the user
        // edits it.
        kernelSize = projectManager.GetBlockParameter(
            projectBlock.Id,
            "KernelSize",
            5);
    }

    // ============================================================
    // Фильтр
    // ============================================================

    [Category("Фильтр")]
    [DisplayName("Размер ядра")]
    [Description(
        "Размер области медианного фильтра. " +
        "Значение должно быть нечётным: 3, 5, 7, 9 и далее. " +
        "Чем больше ядро, тем сильнее удаление шума.")]
    public int KernelSize
    {
        get => kernelSize;
        set
        {
            // Validation comes first, so a rejected value throws before either the field or the
            // stored parameter is touched.
            ValidateKernelSize(value);

            // Skips the write when the value is unchanged, so re-entering the same number does not
            // call SetBlockParameter.
            if (kernelSize == value)
                return;

            kernelSize = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelSize",
                value);
        }
    }

    // ============================================================
    // Блок
    // ============================================================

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

    /// <summary>
    /// Order is shown one-based: a block with Order 0 displays position 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [Description("Положение блока в конвейере обработки.")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    /// <summary>
    /// Checks the range first, then parity: 101 fails the range check, 4 passes it but fails as
    /// even, and odd values 3 through 99 are accepted.
    /// </summary>
    private static void ValidateKernelSize(
        int value)
    {
        if (value < MinimumKernelSize ||
            value > MaximumKernelSize)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                value,
                $"Размер ядра должен быть от {MinimumKernelSize} " +
                $"до {MaximumKernelSize}.");
        }

        if (value % 2 == 0)
        {
            throw new ArgumentException(
                "Размер ядра медианного фильтра " +
                "должен быть нечётным.",
                nameof(value));
        }
    }
}
