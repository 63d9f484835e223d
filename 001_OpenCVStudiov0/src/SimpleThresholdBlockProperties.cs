/*
 * Settings for the Simple Threshold block. SimpleThresholdExecutor reads them by these property
 * names with the same defaults, and the last three properties only show catalog data.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class SimpleThresholdBlockProperties
    {
        [Category("Порог")]
        [DisplayName("Тип порога")]
        [Description("Способ выполнения пороговой обработки.")]
        public SimpleThresholdType ThresholdType { get; set; }
            = SimpleThresholdType.Binary;

        /// <summary>
        /// The executor throws for values outside 0 to 255 instead of clamping them, and applies
        /// the threshold to a gray version of colour input.
        /// </summary>
        [Category("Порог")]
        [DisplayName("Значение порога")]
        [Description(
            "Порог яркости от 0 до 255.")]
        public double ThresholdValue { get; set; } = 128.0;

        [Category("Порог")]
        [DisplayName("Максимальное значение")]
        [Description(
            "Значение белого пикселя после бинаризации.")]
        public double MaxValue { get; set; } = 255.0;

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName =>
            OpenCvBlockCatalog.SimpleThreshold.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            OpenCvBlockCatalog.SimpleThreshold.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
