using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the gradient magnitude block, which combines Sobel X and Y.
    /// </summary>
    public sealed class MagnitudeBlockProperties
    {
        [Category("Градиент")]
        [DisplayName("Направление")]
        public MagnitudeDirection Direction { get; set; }

        [Category("Sobel")]
        [DisplayName("Размер ядра")]
        public int KernelSize { get; set; }

        [Category("Размытие")]
        [DisplayName("Использовать Blur")]
        public bool UseBlur { get; set; }

        [Category("Размытие")]
        [DisplayName("Размер Blur")]
        public int BlurSize { get; set; }

        [Category("Sobel")]
        [DisplayName("Scale")]
        public double Scale { get; set; }

        [Category("Блок")]
        [ReadOnly(true)]
        public string Name => "Magnitude";
    }
}
