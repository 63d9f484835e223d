/*
 * Exposes the four Blur parameters to the property grid as typed, validated properties backed by
 * the project manager. The constructor reads each value once by block Id and caches it in a field,
 * and getters return the cache. Each setter validates, ignores a value equal to the cache, then
 * updates the cache and writes the value back under the same key. Key names and defaults must stay
 * identical to those the Blur executor reads, or the grid and the executed pipeline would
 * disagree.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Представляет параметры PropertyGrid для блока Blur.
/// Каждое изменение сразу отправляется в ProjectManager.
/// </summary>
public sealed partial class BlurBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    /// <summary>
    /// These are cached copies of the stored parameters and are not reloaded. A later change made
    /// to the manager outside this object is not seen until a new wrapper is created.
    /// </summary>
    private BlurTypeMode blurType;
    private int kernelWidth;
    private int kernelHeight;
    private double sigmaX;

    public BlurBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock
            ?? throw new ArgumentNullException(nameof(projectBlock));

        blurType = projectManager.GetBlockParameter(
            projectBlock.Id,
            "BlurType",
            BlurTypeMode.Gaussian);

        kernelWidth = projectManager.GetBlockParameter(
            projectBlock.Id,
            "KernelWidth",
            5);

        kernelHeight = projectManager.GetBlockParameter(
            projectBlock.Id,
            "KernelHeight",
            5);

        sigmaX = projectManager.GetBlockParameter(
            projectBlock.Id,
            "SigmaX",
            default(double));
    }

    [Category("Размытие")]
    [DisplayName("Тип")]
    [Description("Способ размытия изображения.")]
    public BlurTypeMode BlurType
    {
        get => blurType;
        set
        {
            if (blurType == value)
            {
                return;
            }

            blurType = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "BlurType",
                value);
        }
    }

    [Category("Ядро")]
    [DisplayName("Ширина")]
    [Description("Ширина ядра фильтра.")]
    public int KernelWidth
    {
        get => kernelWidth;
        set
        {
            // Odd values of at least 1 are enforced here for every blur type, although the
            // executor accepts even sizes for Average and Bilateral. For example, 4 throws
            // ArgumentException and 0 throws ArgumentOutOfRangeException, leaving both the field
            // and the stored value untouched.
            ValidateKernelValue(value);

            if (kernelWidth == value)
            {
                return;
            }

            kernelWidth = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelWidth",
                value);
        }
    }

    [Category("Ядро")]
    [DisplayName("Высота")]
    [Description("Высота ядра фильтра.")]
    public int KernelHeight
    {
        get => kernelHeight;
        set
        {
            ValidateKernelValue(value);

            if (kernelHeight == value)
            {
                return;
            }

            kernelHeight = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "KernelHeight",
                value);
        }
    }

    [Category("Gaussian / Bilateral")]
    [DisplayName("Sigma X")]
    [Description("Параметр сглаживания для Gaussian и Bilateral.")]
    public double SigmaX
    {
        get => sigmaX;
        set
        {
            if (value < 0d)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    "Sigma X не может быть отрицательной.");
            }

            // With double.Epsilon as the tolerance, this is in effect an exact-equality test. Only
            // an identical value is skipped; any other difference is stored.
            if (Math.Abs(sigmaX - value) < double.Epsilon)
            {
                return;
            }

            sigmaX = value;
            projectManager.SetBlockParameter(
                projectBlock.Id,
                "SigmaX",
                value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    /// <summary>
    /// The +1 turns an Order of 0 into a displayed position of 1.
    /// </summary>
    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;

    /// <summary>
    /// The range check comes first, so 0 or a negative value reports out-of-range rather than the
    /// even-size error that 0 would also trigger.
    /// </summary>
    private static void ValidateKernelValue(int value)
    {
        if (value < 1)
        {
            throw new ArgumentOutOfRangeException(
                nameof(value),
                "Размер ядра должен быть больше нуля.");
        }

        if (value % 2 == 0)
        {
            throw new ArgumentException(
                "Размер ядра должен быть нечётным.");
        }
    }
}
