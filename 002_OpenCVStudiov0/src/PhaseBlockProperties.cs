/*
 * Loads the five phase settings once in the constructor and writes each one back through Save
 * whenever its property is set, even when the value has not changed. Scale and the two boolean
 * switches are stored exactly as given.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// Grid view of the Phase block settings. The setters adjust sizes to the values the executor
/// accepts and then save them.
/// Settings for the gradient direction (phase) block.
/// </summary>
public sealed partial class PhaseBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    private int kernelSize;
    private bool useBlur;
    private int blurSize;
    private double scale;
    private bool angleInDegrees;

    public PhaseBlockProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager
            ?? throw new ArgumentNullException(nameof(projectManager));

        this.block = block
            ?? throw new ArgumentNullException(nameof(block));

        // Defaults match those PhaseExecutor uses when a parameter is missing: Sobel size 3, blur
        // on with size 3, scale 1 and angles in degrees.
        kernelSize = projectManager.GetBlockParameter(
            block.Id,
            "KernelSize",
            3);

        useBlur = projectManager.GetBlockParameter(
            block.Id,
            "UseBlur",
            true);

        blurSize = projectManager.GetBlockParameter(
            block.Id,
            "BlurSize",
            3);

        scale = projectManager.GetBlockParameter(
            block.Id,
            "Scale",
            1.0);

        angleInDegrees = projectManager.GetBlockParameter(
            block.Id,
            "AngleInDegrees",
            true);
    }

    [Category("Sobel")]
    [DisplayName("Размер ядра")]
    [Description("Нечётный размер ядра Sobel: 1, 3, 5 или 7.")]
    public int KernelSize
    {
        get => kernelSize;
        set
        {
            kernelSize = NormalizeSobelKernelSize(value);
            Save("KernelSize", kernelSize);
        }
    }

    [Category("Sobel")]
    [DisplayName("Масштаб")]
    [Description("Множитель производных Sobel.")]
    public double Scale
    {
        get => scale;
        set
        {
            // Scale is stored unchecked; a NaN or infinite value is saved and is only rejected by
            // PhaseExecutor when the block runs.
            scale = value;
            Save("Scale", scale);
        }
    }

    [Category("Подготовка")]
    [DisplayName("Предварительное размытие")]
    [Description("Применить GaussianBlur перед вычислением градиентов.")]
    public bool UseBlur
    {
        get => useBlur;
        set
        {
            useBlur = value;
            Save("UseBlur", useBlur);
        }
    }

    [Category("Подготовка")]
    [DisplayName("Размер размытия")]
    [Description("Нечётный размер ядра GaussianBlur.")]
    public int BlurSize
    {
        get => blurSize;
        set
        {
            // Blur size is forced odd and at least 1, the same rule the executor checks.
            blurSize = NormalizeOddSize(
                value,
                1);

            Save("BlurSize", blurSize);
        }
    }

    [Category("Результат")]
    [DisplayName("Угол в градусах")]
    [Description(
        "True: диапазон 0–360°. False: диапазон 0–2π радиан. Для отображения оба варианта преобразуются в диапазон 0–255.")]
    public bool AngleInDegrees
    {
        get => angleInDegrees;
        set
        {
            angleInDegrees = value;
            Save(
                "AngleInDegrees",
                angleInDegrees);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string Name => block.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => block.BlockType;

    private void Save(string parameterName, object value)
    {
        projectManager.SetBlockParameter(
            block.Id,
            parameterName,
            value);
    }

    /// <summary>
    /// Rounds up to the next of 1, 3, 5 or 7 and caps at 7: 2 gives 3, 4 gives 5, 9 gives 7, and
    /// zero or negative values give 1.
    /// </summary>
    private static int NormalizeSobelKernelSize(int value)
    {
        if (value <= 1)
            return 1;

        if (value <= 3)
            return 3;

        if (value <= 5)
            return 5;

        return 7;
    }

    /// <summary>
    /// Raises the value to the minimum, then bumps an even result up by one: 4 gives 5, 0 with
    /// minimum 1 gives 1, and 7 stays 7. int.MaxValue is odd, so the increment cannot overflow.
    /// </summary>
    private static int NormalizeOddSize(
        int value,
        int minimum)
    {
        var normalizedValue = Math.Max(minimum, value);

        if (normalizedValue % 2 == 0)
            normalizedValue++;

        return normalizedValue;
    }
}
