/*
 * Holds a project manager and a block and shows fixed read-only text about the divide operation:
 * the OpenCV call, the two inputs, the output, the format requirement, the lack of parameters and
 * what happens without a second image.
 */
namespace OpenCVStudio_v0
{
    /// <summary>
    /// Показывает параметры блока DivideBlockProperties выбранному блоку в окне свойств.
    /// </summary>
    public sealed partial class DivideBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// A null argument throws ArgumentNullException, and the manager is checked before the
        /// block.
        /// </summary>
        public DivideBlockProperties(ProjectManager projectManager, ProjectBlock projectBlock)
        {
            this.projectManager =
                projectManager ?? throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock =
                projectBlock ?? throw new ArgumentNullException(nameof(projectBlock));
        }

        public string FunctionName => "Cv2.Divide";

        public string Description =>
            "Выполняет арифметическое деление двух изображений.";

        public string InputDescription =>
"Вход 1: основное изображение.\r\n" +
"Вход 2: второе изображение через SecondImageSource.";

        public string OutputDescription =>
            "Изображение результата деления.";

        public string Requirements =>
            "Размеры и типы изображений должны совпадать.";

        public string Parameters =>
            "Нет параметров OpenCV.";

        public string InputCount =>
            "2 изображения → 1 изображение";

        /// <summary>
        /// This text matches DivideExecutor, which divides the image by itself and says so in its
        /// result text when the context has no second image.
        /// </summary>
        public string MissingSecondImageBehavior =>
            "Если второе изображение отсутствует, используется основное изображение.";
    }
}
