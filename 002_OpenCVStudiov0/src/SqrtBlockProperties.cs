/*
 * Presents read-only information about a Sqrt block in a PropertyGrid: the OpenCV call, a short
 * description, and the block's name, type and one-based position.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Контроллер параметров блока Sqrt.
    ///
    /// Блок не содержит настраиваемых параметров:
    /// он только отображает описание OpenCV-операции.
    /// </summary>
    public sealed class SqrtBlockProperties
    {
        private readonly ProjectBlock projectBlock;

        public SqrtBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            // The manager is only checked for null and is not kept, since no property here needs
            // it; only the block is stored.
            ArgumentNullException.ThrowIfNull(
                projectManager);

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(
                    nameof(projectBlock));
        }

        [Category("Информация")]
        [DisplayName("Операция")]
        [ReadOnly(true)]
        public string Operation => "Cv2.Sqrt";

        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description
            => "Вычисляет квадратный корень каждого пикселя.";

        /// <summary>
        /// A null name or type falls back to an empty string.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName
            => projectBlock.Name ?? string.Empty;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType
            => projectBlock.BlockType ?? string.Empty;

        /// <summary>
        /// Order 0 is shown as position 1.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position
            => projectBlock.Order + 1;
    }
}
