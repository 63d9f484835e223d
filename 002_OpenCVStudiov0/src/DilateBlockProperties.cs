using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Показывает параметры блока расширения выбранному блоку в окне свойств.
    /// </summary>
    public sealed partial class DilateBlockProperties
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
        /// Создаёт объект свойств для выбранного блока расширения.
        /// </summary>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <param name="projectBlock">Редактируемый блок.</param>
        public DilateBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
        {
            // The property grid keeps this object for the selected block, so both references must
            // be present before any property is read or written.
            this.projectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
            this.projectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

            // Defaults here match the executor's defaults, so a block with no stored values shows
            // exactly what will be run.
            kernelWidth = projectManager.GetBlockParameter(projectBlock.Id, "KernelWidth", 3);
            kernelHeight = projectManager.GetBlockParameter(projectBlock.Id, "KernelHeight", 3);
            iterations = projectManager.GetBlockParameter(projectBlock.Id, "Iterations", 1);
            // Stored values are read as they are, without clamping, so an out-of-range value from
            // the project shows up unchanged until it is edited.
            kernelShape = projectManager.GetBlockParameter(projectBlock.Id, "KernelShape", MorphologyKernelShape.Rectangle);
        }

        /// <summary>
        /// Возвращает или задаёт ширину структурного элемента.
        /// </summary>
        [Category("Ядро")]
        [DisplayName("Ширина")]
        [Description("Ширина структурного элемента. Чем больше значение, тем сильнее расширяются светлые области.")]
        [DefaultValue(3)]
        public int KernelWidth
        {
            get => kernelWidth;
            set
            {
                // The range 1–999 matches the executor's check, so any value written here passes
                // validation; 0 or a negative entry becomes 1.
                int normalizedValue = Math.Clamp(value, 1, 999);
                // An unchanged value is not written back, so re-entering the same number does not
                // touch the project.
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
        [Description("Высота структурного элемента. Чем больше значение, тем сильнее расширяются светлые области.")]
        [DefaultValue(3)]
        public int KernelHeight
        {
            get => kernelHeight;
            set
            {
                // Same 1–999 range as the width, checked again by the executor.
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
                // Enum values are stored without a range check; an undefined value makes the
                // executor throw when it converts the shape.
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
        [Description("Количество последовательных выполнений расширения. Чем больше значение, тем сильнее увеличиваются светлые области.")]
        [DefaultValue(1)]
        public int Iterations
        {
            get => iterations;
            set
            {
                // 1–100 matches the executor's iteration check; 0 becomes 1, so the operation
                // always runs at least once.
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
        public string ResultHint => "Увеличивает светлые области изображения";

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
