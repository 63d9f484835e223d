using OpenCvSharp;
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class AlignImageProperties
    {
        [Category("Информация")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string Name => ".oning / SphereOffsetMap";

        [Category("Преобразование")]
        [DisplayName("Интерполяция")]
        public InterpolationFlags Interpolation { get; set; } = InterpolationFlags.Linear;

        [Category("Преобразование")]
        [DisplayName("Заполнение")]
        [ReadOnly(true)]
        public string BorderColor => "5D513F (RGB 63,81,93)";
    }
}
