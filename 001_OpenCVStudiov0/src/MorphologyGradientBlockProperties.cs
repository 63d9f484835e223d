namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the Gradient operation. None of these values are settings.
    /// </summary>
    public sealed class MorphologyGradientBlockProperties
    {
        public string FunctionName
            => "Морфологический градиент " +
               "(Gradient)";

        public string Description
            => "Выполняет morphologyEx с " +
               "операцией MORPH_GRADIENT: " +
               "рассчитывает dilated - eroded. " +
               "Подчёркивает контуры объектов " +
               "и границы между областями.";

        public string InputDescription
            => "Одноканальное uchar-" +
               "изображение.";

        public string OutputDescription
            => "Градиентное изображение тех же " +
               "размера и типа.";

        public string Requirements
            => "Не входит в модуль Контур. " +
               "Обычно применяется к " +
               "предварительно обработанному " +
               "изображению. Работает корректно " +
               "только если входные данные " +
               "одноканальные.";

        public string Parameters
            => "Форма структурного элемента, " +
               "его размер ksize и порядок " +
               "операции morph.";

        /// <summary>
        /// The difference is dilation minus erosion, so flat areas become 0 and edges stay bright.
        /// </summary>
        public string Operation
            => "Вычисляется разность " +
               "расширенного и сужённого " +
               "изображения.";
    }
}
