/*
 * Read-only text describing the Split Channels block for display: the function name and
 * description from OpenCvBlockCatalog, fixed strings for input, output and result, and channel
 * order text built by ImageSpecificationTextBuilder. It has no editable settings, and Parameters
 * is an empty string.
 */
namespace OpenCVStudio_v0
{
    public sealed class SplitChannelsBlockProperties
    {
        public string FunctionName =>
            OpenCvBlockCatalog.SplitChannels.OperationName;

        public string Description =>
            OpenCvBlockCatalog.SplitChannels.Description;

        public string InputDescription =>
            "Основное конечное НЕ пустое одноканальное " +
            "или многоканальное изображение.";

        public string OutputDescription =>
            "В конвейер добавляются отдельные каналы входного " +
            "изображения.";

        public string Requirements =>
            "Нет специальных требований.";

        public string Parameters => "";

        public string ResultDescription =>
            "Конвейер содержит отдельные изображения-каналы.";

        public string ChannelOrder =>
            ImageSpecificationTextBuilder.GetSplitOutputSegment();
    }
}
