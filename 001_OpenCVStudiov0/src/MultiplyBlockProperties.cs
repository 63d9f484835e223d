namespace OpenCVStudio_v0
{
    /// <summary>
    /// Help texts for the two-image multiply block.
    /// </summary>
    public sealed class MultiplyBlockProperties
    {
        public string FunctionName
            => "Умножение изображений";

        public string Description
            => "Выполняет покомпонентное " +
               "умножение текущего изображения " +
               "конвейера на второе изображение " +
               "из памяти.";

        public string InputDescription
            => "В конвейере должно быть " +
               "выполнено минимум два " +
               "изображения.";

        public string OutputDescription
            => "Изображение того же размера " +
               "и типа, что исходные данные. " +
               "После выполнения второе " +
               "изображение выбывает, а текущим " +
               "становится результат.";

        public string Requirements
            => "Два изображения должны иметь " +
               "одинаковые размеры, количество " +
               "каналов и тип данных.";

        public string Parameters
            => "У блока нет настраиваемых " +
               "параметров. Второе изображение " +
               "выбирается при добавлении блока.";

        public string InputCount
            => "Второе изображение должно быть " +
               "загружено или создано выше в " +
               "конвейере.";

        /// <summary>
        /// When the second image is missing, the executor throws before anything is computed.
        /// </summary>
        public string MissingSecondImageBehavior
            => "Блок завершается ошибкой.";
    }
}
