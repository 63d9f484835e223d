using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Показывает параметры блока деления пикселей выбранному блоку в окне свойств.
    /// </summary>
    public sealed class DivideScalarBlockProperties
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
        /// Коэффициент деления.
        /// </summary>
        private double scale;

        /// <summary>
        /// Создаёт объект свойств для выбранного блока DivideScalar.
        /// </summary>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <param name="projectBlock">Редактируемый блок.</param>
        public DivideScalarBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
        {
            this.projectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
            this.projectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

            // The stored value is read without clamping, so the grid can show a value outside
            // 0.01–10 until it is changed.
            scale = projectManager.GetBlockParameter(
                projectBlock.Id,
                "Scale",
                1.0);
        }

        /// <summary>
        /// Возвращает или задаёт коэффициент деления.
        /// </summary>
        [Category("Параметры")]
        [DisplayName("Коэффициент")]
        [Description("Делитель значений пикселей.")]
        public double Scale
        {
            get => scale;
            set
            {
                // 0.01–10 keeps the divisor positive, which the executor requires; for example, 0
                // becomes 0.01, which multiplies pixels by 100.
                double normalized = Math.Clamp(value, 0.01, 10.0);

                // With double.Epsilon this is in practice an exact comparison; only an identical
                // value skips the write.
                if (Math.Abs(scale - normalized) < double.Epsilon)
                    return;

                scale = normalized;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Scale",
                    normalized);
            }
        }

        /// <summary>
        /// Возвращает краткое описание блока.
        /// </summary>
        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description =>
            "Делит значения пикселей на коэффициент.";

        /// <summary>
        /// Возвращает название выбранного блока.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName =>
            projectBlock.Name ?? string.Empty;

        /// <summary>
        /// Возвращает тип выбранного блока.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            projectBlock.BlockType ?? string.Empty;

        /// <summary>
        /// Возвращает позицию выбранного блока в проекте.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position =>
            projectBlock.Order + 1;
    }
}
