/*
 * Supplies fixed, read-only descriptive text about the SplitChannels block. It takes the manager
 * and block but exposes no editable parameter, and every property returns a constant string.
 */
namespace OpenCVStudio_v0
{
    public sealed class SplitChannelsBlockProperties
    {
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        public SplitChannelsBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            // Both arguments are required, and a null throws ArgumentNullException, even though
            // none of the text properties reads them.
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(
                    nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(
                    nameof(projectBlock));
        }

        public string FunctionName
            => "Cv2.Split";

        public string Description
            => "Разделяет цветное изображение BGR на отдельные одноканальные изображения.";

        public string InputDescription
            => "Вход: основное изображение pipeline.";

        /// <summary>
        /// The listed order follows OpenCV's BGR layout, which matches the order of the Mats
        /// Cv2.Split returns for three-channel input.
        /// </summary>
        public string OutputDescription
            => "Выход: коллекция каналов изображения.\r\n" +
               "Канал 0: Blue.\r\n" +
               "Канал 1: Green.\r\n" +
               "Канал 2: Red.";

        public string Requirements
            => "Входное изображение должно быть цветным трехканальным BGR.";

        public string Parameters
            => "Нет параметров OpenCV.";

        public string ResultDescription
            => "Создаётся ChannelCollection, содержащий отдельные каналы изображения.";

        public string ChannelOrder
            => "OpenCV BGR: 0 - Blue, 1 - Green, 2 - Red.";
    }
}
