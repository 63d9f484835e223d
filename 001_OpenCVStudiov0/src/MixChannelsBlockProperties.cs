using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Each value gives the input channel index to copy into output channel 0, 1 or 2.
    /// </summary>
    public sealed class MixChannelsBlockProperties
    {
        [Category("Каналы")]
        [DisplayName("Выходной канал 0")]
        [Description("Какой входной канал " +
                     "копировать первым.")]
        public int Channel0 { get; set; }

        [Category("Каналы")]
        [DisplayName("Выходной канал 1")]
        public int Channel1 { get; set; }

        [Category("Каналы")]
        [DisplayName("Выходной канал 2")]
        public int Channel2 { get; set; }

        [Category("Блок")]
        [ReadOnly(true)]
        public string Name => "Переставить каналы";
    }
}
