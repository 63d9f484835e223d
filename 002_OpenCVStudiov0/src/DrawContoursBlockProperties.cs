using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Предоставляет доступ к параметрам контуров для редактирования в окне свойств.
    /// </summary>
    public sealed class DrawContoursBlockProperties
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
        /// Синяя составляющая цвета контура.
        /// </summary>
        private int blue;

        /// <summary>
        /// Зелёная составляющая цвета контура.
        /// </summary>
        private int green;

        /// <summary>
        /// Красная составляющая цвета контура.
        /// </summary>
        private int red;

        /// <summary>
        /// Толщина линии контура.
        /// </summary>
        private int thickness;

        /// <summary>
        /// Создаёт объект свойств для выбранного блока DrawContours.
        /// </summary>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <param name="projectBlock">Редактируемый блок.</param>
        public DrawContoursBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
        {
            this.projectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
            this.projectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));

            // The defaults 0, 255, 0 give pure green in BGR order, the same as the executor's
            // defaults.
            blue = projectManager.GetBlockParameter(projectBlock.Id, "Blue", 0);
            green = projectManager.GetBlockParameter(projectBlock.Id, "Green", 255);
            red = projectManager.GetBlockParameter(projectBlock.Id, "Red", 0);
            thickness = projectManager.GetBlockParameter(projectBlock.Id, "Thickness", 2);
        }

        /// <summary>
        /// Возвращает или задаёт синюю составляющую цвета контура.
        /// </summary>
        [Category("Цвет контура")]
        [DisplayName("Синий")]
        [Description("Синяя составляющая цвета контура. Допустимый диапазон: 0–255.")]
        public int Blue
        {
            get => blue;
            set
            {
                // Components are clamped to 0–255, the range of an 8-bit channel; 300 is stored as
                // 255.
                int normalized = Math.Clamp(value, 0, 255);
                if (blue == normalized) return;

                blue = normalized;
                projectManager.SetBlockParameter(projectBlock.Id, "Blue", normalized);
            }
        }

        /// <summary>
        /// Возвращает или задаёт зелёную составляющую цвета контура.
        /// </summary>
        [Category("Цвет контура")]
        [DisplayName("Зелёный")]
        [Description("Зелёная составляющая цвета контура. Допустимый диапазон: 0–255.")]
        public int Green
        {
            get => green;
            set
            {
                int normalized = Math.Clamp(value, 0, 255);
                if (green == normalized) return;

                green = normalized;
                projectManager.SetBlockParameter(projectBlock.Id, "Green", normalized);
            }
        }

        /// <summary>
        /// Возвращает или задаёт красную составляющую цвета контура.
        /// </summary>
        [Category("Цвет контура")]
        [DisplayName("Красный")]
        [Description("Красная составляющая цвета контура. Допустимый диапазон: 0–255.")]
        public int Red
        {
            get => red;
            set
            {
                int normalized = Math.Clamp(value, 0, 255);
                if (red == normalized) return;

                red = normalized;
                projectManager.SetBlockParameter(projectBlock.Id, "Red", normalized);
            }
        }

        /// <summary>
        /// Возвращает или задаёт толщину линий контуров.
        /// </summary>
        [Category("Отображение")]
        [DisplayName("Толщина")]
        [Description("Толщина линий контура в пикселях. Допустимый диапазон: 1–20.")]
        public int Thickness
        {
            get => thickness;
            set
            {
                // Values from 1 to 20 keep the line thickness positive; a thickness of 0 or less
                // is never stored, so the contour is not filled.
                int normalized = Math.Clamp(value, 1, 20);
                if (thickness == normalized) return;

                thickness = normalized;
                projectManager.SetBlockParameter(projectBlock.Id, "Thickness", normalized);
            }
        }

        /// <summary>
        /// Возвращает название блока только для просмотра.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name;

        /// <summary>
        /// Возвращает тип блока только для просмотра.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType;

        /// <summary>
        /// Возвращает порядковый номер блока только для просмотра.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;
    }
}
