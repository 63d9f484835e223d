using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Settings for Cv2.Normalize.
    /// </summary>
    public sealed class NormalizeBlockProperties
    {
        [Category("Нормализация")]
        [DisplayName("Режим")]
        [Description("Способ нормализации значений изображения. Для обычной обработки изображения рекомендуется MinMax.")]
        public NormalizeMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// In MinMax mode, Alpha and Beta are the output bounds. In the norm modes, Alpha is the
        /// target norm.
        /// </summary>
        [Category("Диапазон")]
        [DisplayName("Минимум / Alpha")]
        [Description("Для MinMax задаёт минимальное значение результата. Для L1, L2 и Inf задаёт норму.")]
        public double Alpha
        {
            get;
            set;
        }

        [Category("Диапазон")]
        [DisplayName("Максимум / Beta")]
        [Description("Для MinMax задаёт максимальное значение результата. В остальных режимах обычно не используется.")]
        public double Beta
        {
            get;
            set;
        }

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => "Нормализация";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => "Normalize";

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position
        {
            get;
        }
    }
}
