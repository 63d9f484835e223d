using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Свойства блока OpenCV Cv2.Abs.
    /// Показывает информацию об операции и выбранном блоке в панели «Свойства».
    /// Grid view of an Abs block. Every member is read-only, so editing this object changes nothing in
    /// the project block.
    /// </summary>
    public sealed partial class AbsBlockProperties
    {
        /// <summary>
        /// Only the block is kept. The manager is checked for null so that every properties class
        /// rejects the same bad arguments.
        /// </summary>
        private readonly ProjectBlock projectBlock;

        public AbsBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
        {
            ArgumentNullException.ThrowIfNull(projectManager);

            this.projectBlock = projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));
        }

        [Category("Информация")]
        [DisplayName("Операция")]
        [ReadOnly(true)]
        public string Operation => "Cv2.Abs";

        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description =>
            "Вычисляет абсолютное значение пикселей.";

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name ?? string.Empty;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType ?? string.Empty;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;
    }
}
