/*
 * Exposes fixed descriptive text for an Absdiff block: the function name, what it computes, its
 * two inputs and one output, the matching-format rule and the fallback for a missing second input.
 * No member reads or writes block data, so every instance shows the same strings and nothing here
 * changes the project.
 */
namespace OpenCVStudio_v0
{
    /// <summary>
    /// Свойства блока OpenCV Cv2.Absdiff.
    /// Показывает информацию об операции и выбранном блоке в панели «Свойства».
    /// Read-only документация блока AbsDiff.
    /// </summary>
    public sealed partial class AbsDiffBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        public AbsDiffBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            // Either null argument throws ArgumentNullException naming it, so no instance exists
            // without both.
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(nameof(projectBlock));
        }

        public string FunctionName => "Cv2.Absdiff";

        public string Description =>
            "Вычисляет абсолютную разницу между двумя изображениями.";

        /// <summary>
        /// The \r\n splits the input text into two lines.
        /// </summary>
        public string InputDescription =>
            "Вход 1: основное изображение.\r\n" +
            "Вход 2: второе изображение через SecondImageSource.";

        public string OutputDescription =>
            "Одно изображение с абсолютной разницей между входами.";

        public string Requirements =>
            "Размеры и типы изображений должны совпадать.";

        public string Parameters => "Нет параметров OpenCV.";

        public string InputCount => "2 изображения → 1 изображение";

        public string MissingSecondImageBehavior =>
            "Если второе изображение отсутствует, используется основное изображение.";
    }
}
