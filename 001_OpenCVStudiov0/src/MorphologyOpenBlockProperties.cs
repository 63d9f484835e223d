namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the Open operation. None of these values are settings.
    /// </summary>
    public sealed class MorphologyOpenBlockProperties
    {
        public string FunctionName
            => "Морфологическое открытие (Open)";

        public string Description
            => "Выполняет morphologyEx с " +
               "операцией MORPH_OPEN: сначала " +
               "сужение, затем расширение. " +
               "Сужение уменьшает тёмные объекты " +
               "первым шагом, расширение частично " +
               "восстанавливает оставшиеся части. " +
               "После сужения первыми исчезают " +
               "объекты меньше или слабо связанные " +
               "с основной областью.";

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
        /// Open always erodes first and then dilates, so small bright specks are removed.
        /// </summary>
        public string Operation
            => "Сначала применяется MORPH_ERODE, " +
               "потом MORPH_DILATE. Порядок " +
               "выполнения фиксирован.";
    }
}
