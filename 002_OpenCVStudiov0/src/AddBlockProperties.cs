/*
 * Exposes fixed descriptive text for an Add block: the function name, what it computes, its two
 * inputs and one output, the matching-format rule and the fallback for a missing second input. No
 * member reads or writes block data, so every instance shows the same strings and nothing here
 * changes the project.
 */
namespace OpenCVStudio_v0
{
    /// <summary>
    /// Свойства блока OpenCV Cv2.Add.
    /// Показывает информацию об операции и выбранном блоке в панели «Свойства».
    /// Read-only документация блока Add.
    /// </summary>
    public sealed partial class AddBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        public AddBlockProperties(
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

        public string FunctionName => "Cv2.Add";

        public string Description =>
            "Выполняет арифметическое сложение двух изображений.";

        /// <summary>
        /// The \r\n splits the input text into two lines.
        /// </summary>
        public string InputDescription =>
            "Вход 1: основное изображение.\r\n" +
            "Вход 2: второе изображение через SecondImageSource.";

        public string OutputDescription =>
            "Изображение суммы двух входных изображений.";

        public string Requirements =>
            "Размеры и типы изображений должны совпадать.";

        public string Parameters =>
            "Нет параметров OpenCV.";

        public string InputCount =>
            "2 изображения → 1 изображение";

        public string MissingSecondImageBehavior =>
            "Если второе изображение отсутствует, используется основное изображение.";
    }
}
