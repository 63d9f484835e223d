/*
 * Settings and read-only help text for the Swap Channels block. The three editable flags choose
 * which of channels 0 to 2 are exchanged between each primary image and the second image.
 * SwapChannelsExecutor reads them by these property names and treats a missing or unparsable flag
 * as false. The remaining properties only show catalog data and fixed descriptions in the property
 * grid.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class SwapChannelsBlockProperties
    {
        /// <summary>
        /// Turned into a 255 entry at column 0 of the executor's swap mask; selecting a channel the
        /// image lacks makes the executor throw rather than skip it.
        /// </summary>
        [Category("Обмен каналами")]
        [DisplayName("Обменять канал 0")]
        [Description(
            "Меняет местами канал 0 основного и второго изображений. " +
            "Для изображения BGR это синий канал Blue.")]
        public bool SwapChannel0 { get; set; }

        [Category("Обмен каналами")]
        [DisplayName("Обменять канал 1")]
        [Description(
            "Меняет местами канал 1 основного и второго изображений. " +
            "Для изображения BGR это зелёный канал Green.")]
        public bool SwapChannel1 { get; set; }

        /// <summary>
        /// Needs at least three channels; on a one- or two-channel image, setting this makes
        /// Execute throw.
        /// </summary>
        [Category("Обмен каналами")]
        [DisplayName("Обменять канал 2")]
        [Description(
            "Меняет местами канал 2 основного и второго изображений. " +
            "Для изображения BGR это красный канал Red.")]
        public bool SwapChannel2 { get; set; }

        [Category("Информация")]
        [DisplayName("Функция")]
        [ReadOnly(true)]
        public string FunctionName =>
            OpenCvBlockCatalog.SwapChannels.OperationName;

        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description =>
            OpenCvBlockCatalog.SwapChannels.Description;

        [Category("Информация")]
        [DisplayName("Вход")]
        [ReadOnly(true)]
        public string InputDescription =>
            "Основное конечное НЕ пустое " +
            "одноканальное изображение, многоканальное изображение.";

        [Category("Информация")]
        [DisplayName("Выход")]
        [ReadOnly(true)]
        public string OutputDescription =>
            "Меняет местами выбранные каналы основного " +
            "(предыдущего) и второго изображений.";

        [Category("Информация")]
        [DisplayName("Требования")]
        [ReadOnly(true)]
        public string Requirements =>
            "Нет специальных требований.";

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName =>
            OpenCvBlockCatalog.SwapChannels.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            OpenCvBlockCatalog.SwapChannels.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
