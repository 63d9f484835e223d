/*
 * Exposes the settings of an ECC transform-search block as editable properties for a property
 * grid. Nothing is cached. Every getter asks the project manager for the value stored under the
 * block's Id, passing a default, and every setter writes straight back. The object therefore
 * always reflects what the project currently holds, and several instances over one block stay in
 * step. Only Iterations and Epsilon adjust their input before writing.
 */
using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры блока поиска геометрического преобразования методом ECC.
/// </summary>
public sealed class FindTransformECCProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock block;

    /// <summary>
    /// Создаёт интерфейс параметров блока FindTransformECC.
    /// </summary>
    public FindTransformECCProperties(
        ProjectManager projectManager,
        ProjectBlock block)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.block = block ??
                     throw new ArgumentNullException(nameof(block));
    }

    /// <summary>
    /// Название блока конвейера.
    /// </summary>
    [Category("Информация")]
    [DisplayName("Название блока")]
    [ReadOnly(true)]
    public string Name
    {
        get => block.Name;
    }

    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    [Category("Информация")]
    [DisplayName("Тип блока")]
    [ReadOnly(true)]
    public string BlockType
    {
        get => block.BlockType;
    }

    /// <summary>
    /// Тип геометрического преобразования.
    /// </summary>
    [Category("Параметры ECC")]
    [DisplayName("Тип преобразования")]
    [Description(
        "Translation - только смещение; Euclidean - смещение и поворот; Affine - смещение, поворот и масштаб.")]
    public MotionTypes MotionType
    {
        // With nothing stored, the motion type falls back to Affine, the widest of the three kinds
        // listed in the description.
        get => projectManager.GetBlockParameter(
            block.Id,
            "MotionType",
            MotionTypes.Affine);

        set => projectManager.SetBlockParameter(
            block.Id,
            "MotionType",
            value);
    }

    /// <summary>
    /// Максимальное количество итераций оптимизации.
    /// </summary>
    [Category("Параметры ECC")]
    [DisplayName("Количество итераций")]
    [Description("Максимальное число циклов оптимизации.")]
    public int Iterations
    {
        get => projectManager.GetBlockParameter(
            block.Id,
            "Iterations",
            500);

        set
        {
            // Values below one are raised to one rather than rejected, so typing 0 or -10 stores 1
            // and no error reaches the grid.
            if (value < 1)
                value = 1;

            projectManager.SetBlockParameter(
                block.Id,
                "Iterations",
                value);
        }
    }

    /// <summary>
    /// Минимальное значение улучшения; достижение этого значения досрочно завершает поиск.
    /// </summary>
    [Category("Параметры ECC")]
    [DisplayName("Точность")]
    [Description("Чем меньше значение, тем точнее, но дольше расчёт.")]
    public double Epsilon
    {
        get => projectManager.GetBlockParameter(
            block.Id,
            "Epsilon",
            1e-6);

        set
        {
            // Zero or negative input is replaced with the default 1e-6 instead of throwing; a
            // positive value is stored as given.
            if (value <= 0)
                value = 1e-6;

            projectManager.SetBlockParameter(
                block.Id,
                "Epsilon",
                value);
        }
    }

    /// <summary>
    /// Показывать полученную матрицу и коэффициент корреляции в панели результатов.
    /// </summary>
    [Category("Отображение")]
    [DisplayName("Выводить результат")]
    public bool ShowResult
    {
        // Defaults to true, so a block with no stored flag shows its result.
        get => projectManager.GetBlockParameter(
            block.Id,
            "ShowResult",
            true);

        set => projectManager.SetBlockParameter(
            block.Id,
            "ShowResult",
            value);
    }
}
