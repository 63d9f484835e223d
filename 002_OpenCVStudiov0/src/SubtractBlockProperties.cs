/*
 * Supplies constant descriptive text about the Subtract block: the OpenCV function, its two
 * inputs, the format requirement and what happens when the second image is missing. It takes the
 * manager and block and rejects null for either, but no property reads them and nothing is
 * editable.
 */
namespace OpenCVStudio_v0
{
    /// <summary>
    /// Контроллер параметров блока Subtract.
    ///
    /// Содержит только информацию об OpenCV-функции.
    /// Изменяемые параметры у данного блока отсутствуют.
    /// </summary>
    public sealed class SubtractBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        public SubtractBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(
                    nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(
                    nameof(projectBlock));
        }

        public string FunctionName
            => "Cv2.Subtract";

        public string Description
            => "Выполняет арифметическое вычитание двух изображений.";

        public string InputDescription
            => "Вход 1: основное изображение.\r\n" +
               "Вход 2: второе изображение через SecondImageSource.";

        public string OutputDescription
            => "Изображение результата вычитания.";

        public string Requirements
            => "Размеры и типы изображений должны совпадать.";

        public string Parameters
            => "Нет параметров OpenCV.";

        public string InputCount
            => "2 изображения → 1 изображение";

        /// <summary>
        /// This text describes the case where the context has no second image; SubtractExecutor
        /// then reports in its result text that the image was subtracted from itself.
        /// </summary>
        public string MissingSecondImageBehavior
            => "Если второе изображение отсутствует, " +
               "используется основное изображение.";
    }
}
