using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Показывает параметры операции уменьшения светлых областей в окне свойств.
    /// </summary>
    public sealed class ErodeBlockProperties
    {
        /// <summary>
        /// Менеджер проекта.
        /// </summary>
        private readonly ProjectManager projectManager;

        /// <summary>
        /// Редактируемый блок проекта.
        /// </summary>
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// Ширина структурного элемента.
        /// </summary>
        private int kernelWidth;

        /// <summary>
        /// Высота структурного элемента.
        /// </summary>
        private int kernelHeight;

        /// <summary>
        /// Количество выполнений операции.
        /// </summary>
        private int iterations;

        /// <summary>
        /// Форма структурного элемента.
        /// </summary>
        private MorphologyKernelShape kernelShape;

        /// <summary>
        /// Создаёт объект свойств для выбранного блока операции уменьшения.
        /// </summary>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <param name="projectBlock">Редактируемый блок.</param>
        public ErodeBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
        {
            this.projectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
            this.projectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

            // Defaults and key names match the dilate block: 3×3 rectangle, 1 iteration.
            kernelWidth = projectManager.GetBlockParameter(projectBlock.Id, "KernelWidth", 3);
            kernelHeight = projectManager.GetBlockParameter(projectBlock.Id, "KernelHeight", 3);
            iterations = projectManager.GetBlockParameter(projectBlock.Id, "Iterations", 1);
            kernelShape = projectManager.GetBlockParameter(projectBlock.Id, "KernelShape", MorphologyKernelShape.Rectangle);
        }

        /// <summary>
        /// Возвращает или задаёт ширину структурного элемента.
        /// </summary>
        [Category("Ядро")]
        [DisplayName("Ширина")]
        [Description("Ширина структурного элемента. Обычно используется нечётное значение.")]
        [DefaultValue(3)]
        public int KernelWidth
        {
            get => kernelWidth;
            set
            {
                // Clamped to 1–999; even values are accepted even though the description suggests
                // odd ones.
                int normalizedValue = Math.Clamp(value, 1, 999);
                if (kernelWidth == normalizedValue)
                {
                    return;
                }

                kernelWidth = normalizedValue;
                projectManager.SetBlockParameter(projectBlock.Id, "KernelWidth", normalizedValue);
            }
        }

        /// <summary>
        /// Возвращает или задаёт высоту структурного элемента.
        /// </summary>
        [Category("Ядро")]
        [DisplayName("Высота")]
        [Description("Высота структурного элемента. Обычно используется нечётное значение.")]
        [DefaultValue(3)]
        public int KernelHeight
        {
            get => kernelHeight;
            set
            {
                // Same 1–999 range as the width.
                int normalizedValue = Math.Clamp(value, 1, 999);
                if (kernelHeight == normalizedValue)
                {
                    return;
                }

                kernelHeight = normalizedValue;
                projectManager.SetBlockParameter(projectBlock.Id, "KernelHeight", normalizedValue);
            }
        }

        /// <summary>
        /// Возвращает или задаёт форму структурного элемента.
        /// </summary>
        [Category("Ядро")]
        [DisplayName("Форма")]
        [Description("Форма структурного элемента: прямоугольник, эллипс или крест.")]
        [DefaultValue(MorphologyKernelShape.Rectangle)]
        public MorphologyKernelShape KernelShape
        {
            get => kernelShape;
            set
            {
                // Enum values are stored without a range check; an undefined shape would only fail
                // when it is converted to an OpenCV shape.
                if (kernelShape == value)
                {
                    return;
                }

                kernelShape = value;
                projectManager.SetBlockParameter(projectBlock.Id, "KernelShape", value);
            }
        }

        /// <summary>
        /// Возвращает или задаёт количество последовательных выполнений операции.
        /// </summary>
        [Category("Параметры")]
        [DisplayName("Итерации")]
        [Description("Количество последовательных выполнений эрозии. Чем больше значение, тем сильнее уменьшаются светлые области.")]
        [DefaultValue(1)]
        public int Iterations
        {
            get => iterations;
            set
            {
                // 1–100 iterations, the same range as for dilation; 0 becomes 1.
                int normalizedValue = Math.Clamp(value, 1, 100);
                if (iterations == normalizedValue)
                {
                    return;
                }

                iterations = normalizedValue;
                projectManager.SetBlockParameter(projectBlock.Id, "Iterations", normalizedValue);
            }
        }

        /// <summary>
        /// Возвращает краткое описание результата операции.
        /// </summary>
        [Category("Подсказка")]
        [DisplayName("Результат")]
        [ReadOnly(true)]
        public string ResultHint => "Уменьшает светлые области изображения";

        /// <summary>
        /// Возвращает название выбранного блока.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name;

        /// <summary>
        /// Возвращает тип выбранного блока.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType;

        /// <summary>
        /// Возвращает позицию выбранного блока в проекте.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;
    }
}
