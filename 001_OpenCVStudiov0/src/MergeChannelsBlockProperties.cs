namespace OpenCVStudio_v0
{
    /// <summary>
    /// Read-only help texts for the channel merge block. None of these values are settings.
    /// </summary>
    public sealed class MergeChannelsBlockProperties
    {
        public string FunctionName
            => "Объединить каналы";

        public string Description
            => "Создает многоканальное " +
               "изображение из нескольких " +
               "одноканальных изображений.";

        /// <summary>
        /// Every channel in the collection must match the others in size and type. The executor
        /// also checks each one against the current image.
        /// </summary>
        public string InputDescription
            => "Коллекция одноканальных " +
               "изображений. Количество " +
               "каждого изображения " +
               "должно быть одинаковым.";

        public string OutputDescription
            => "Одно многоканальное Mat " +
               "изображение.";

        public string Requirements
            => "Во входном конвейере " +
               "должны находиться все " +
               "необходимые каналы.";

        public string Parameters
            => "У блока нет дополнительных " +
               "параметров. Порядок каналов " +
               "после объединения совпадает " +
               "с порядком каналов в конвейере.";

        public string ChannelOrder
            => "Каналы объединяются в том " +
               "порядке, в котором они " +
               "находятся в коллекции. После " +
               "объединения текущей " +
               "одноканальной картинкой " +
               "становится многоканальное " +
               "изображение.";

        public string ResultDescription
            => "Каждый исходный канал " +
               "занимает свой номер в " +
               "многоканальном Mat. Например, " +
               "из каналов R, G и B получится " +
               "изображение BGR в порядке " +
               "OpenCV. Тип результата " +
               "совпадает с типом исходных " +
               "каналов, а количество каналов " +
               "равно числу объединяемых " +
               "компонент.";

        /// <summary>
        /// Text shown in the panel only. The executor itself accepts any count of two or more
        /// channels.
        /// </summary>
        public string DataFlow => "3 → 4";
    }
}
