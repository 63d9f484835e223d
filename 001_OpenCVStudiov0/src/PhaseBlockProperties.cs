using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for the gradient direction (phase) block.
    /// </summary>
    public sealed class PhaseBlockProperties
    {
        [Category("Sobel")]
        [DisplayName("Размер ядра")]
        [Description("Нечётный размер ядра Sobel: 1, 3, 5 или 7.")]
        public int KernelSize { get; set; }

        [Category("Sobel")]
        [DisplayName("Масштаб")]
        [Description("Множитель производных Sobel.")]
        public double Scale { get; set; }

        [Category("Подготовка")]
        [DisplayName("Предварительное размытие")]
        [Description("Применить GaussianBlur перед вычислением градиентов.")]
        public bool UseBlur { get; set; }

        [Category("Подготовка")]
        [DisplayName("Размер размытия")]
        [Description("Нечётный размер ядра GaussianBlur.")]
        public int BlurSize { get; set; }

        /// <summary>
        /// Whichever unit is chosen, the executor min-max scales the angles to 0..255, so the
        /// visible result does not depend on it.
        /// </summary>
        [Category("Результат")]
        [DisplayName("Угол в градусах")]
        [Description("True: диапазон 0–360°. False: диапазон 0–2π радиан. Для отображения оба варианта преобразуются в диапазон 0–255.")]
        public bool AngleInDegrees { get; set; }

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string Name => "Фаза";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => "Phase";
    }
}
