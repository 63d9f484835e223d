using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Свойства блока EqualizeHist, доступные в окне свойств.
    /// </summary>
    public sealed class EqualizeHistBlockProperties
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
        /// Признак автоматического преобразования цветного изображения в grayscale.
        /// </summary>
        private bool convertToGray;

        /// <summary>
        /// Создаёт объект свойств блока выравнивания гистограммы.
        /// </summary>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <param name="projectBlock">Редактируемый блок.</param>
        public EqualizeHistBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager =
                projectManager ?? throw new
                ArgumentNullException(nameof(projectManager));

            this.projectBlock =
                projectBlock ?? throw new
                ArgumentNullException(nameof(projectBlock));

            // The default true lets colour input be processed without extra settings.
            convertToGray =
                projectManager.GetBlockParameter(
                    projectBlock.Id,
                    "ConvertToGray",
                    true);
        }

        /// <summary>
        /// Автоматически преобразует цветное изображение в grayscale перед выравниванием гистограммы.
        /// </summary>
        [Category("Обработка")]
        [DisplayName("Преобразовать в серое")]
        [Description("Автоматически преобразовывает цветное изображение в оттенки серого перед выравниванием гистограммы.")]
        public bool ConvertToGray
        {
            get => convertToGray;

            set
            {
                // An unchanged value is not stored again.
                if (convertToGray == value)
                    return;

                convertToGray = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "ConvertToGray",
                    value);
            }
        }

        /// <summary>
        /// Название блока.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name;

        /// <summary>
        /// Тип блока.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType;

        /// <summary>
        /// Позиция блока в конвейере.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;
    }
}
