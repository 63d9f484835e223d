namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the Close operation. None of these values are settings.
    /// </summary>
    public sealed class MorphologyCloseBlockProperties
    {
        public string FunctionName
            => "Морфологическое замыкание (Close)";

        public string Description
            => "Выполняет morphologyEx с " +
               "операцией MORPH_CLOSE: сначала " +
               "расширение, затем сужение. " +
               "Заполняет небольшие отверстия в " +
               "светлых областях и соединяет " +
               "близкие фрагменты. Тёмные объекты " +
               "уменьшаются первым шагом и могут " +
               "исчезнуть.";

        public string InputDescription
            => "Одноканальное uchar, часто " +
               "бинарное изображение.";

        public string OutputDescription
            => "Изображение тех же размера и " +
               "типа.";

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
        /// Close always dilates first and then erodes, so small dark gaps get filled.
        /// </summary>
        public string Operation
            => "Сначала применяется MORPH_DILATE, " +
               "потом MORPH_ERODE. Порядок " +
               "выполнения фиксирован.";
    }
}
