using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the LUT block. Only the field that matches Mode has an effect.
    /// </summary>
    public sealed class LutBlockProperties
    {
        [Category("LUT")]
        [DisplayName("Режим")]
        public LutMode Mode { get; set; }

        [Category("LUT")]
        [DisplayName("Гамма")]
        [Description("Коэффициент гамма-коррекции.")]
        public double Gamma { get; set; }

        [Category("LUT")]
        [DisplayName("Порог")]
        public int Threshold { get; set; }

        [Category("Блок")]
        [ReadOnly(true)]
        public string Name => "LUT";
    }
}
