/*
 * Fixed descriptive text for the Subtract block: the catalog name and description, plus strings
 * stating that it takes the current pipeline image and a second image, needs a second-image source
 * block, has no user parameters and fails when the second image is missing.
 */
namespace OpenCVStudio_v0
{
    public sealed class SubtractBlockProperties
    {
        public string FunctionName =>
            OpenCvBlockCatalog.Subtract.OperationName;

        public string Description =>
            OpenCvBlockCatalog.Subtract.Description;

        public string InputDescription =>
            "Текущее изображение конвейера и " +
            "второе входное изображение.";

        public string OutputDescription =>
            "Новое изображение конвейера.";

        public string Requirements =>
            "Нужен блок 'Источник второго изображения'.";

        public string Parameters => "Нет пользовательских параметров.";

        public string InputCount => "Два изображения";

        public string MissingSecondImageBehavior =>
            "Ошибка выполнения";
    }
}
