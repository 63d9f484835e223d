/*
 * Settings for the Sobel block shown in a property grid. SobelExecutor looks each value up by its
 * property name, and its fallbacks match these defaults: X, size 3, scale 1, delta 0, gray
 * conversion on and Replicate borders. Direction and BorderMode reuse the SobelDirection and
 * RotateBorderMode enums that the Scharr and Rotate blocks also use.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class SobelBlockProperties
    {
        /// <summary>
        /// X and Y return the signed derivative at its computed depth; Both returns an 8-bit
        /// average of the two absolute gradients.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Направление")]
        [Description(
            "Направление вычисления градиента. " +
            "X выделяет вертикальные границы, Y выделяет горизонтальные границы, " +
            "Both объединяет оба направления.")]
        public SobelDirection Direction { get; set; } =
            SobelDirection.X;

        /// <summary>
        /// SobelExecutor throws for a well-formed value outside 1, 3, 5 and 7, but a value that
        /// does not parse falls back to 3.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Размер ядра")]
        [Description(
            "Размер ядра оператора Собеля. " +
            "Допустимые значения: 1, 3, 5 и 7.")]
        public int KernelSize { get; set; } = 3;

        [Category("Градиент")]
        [DisplayName("Масштаб")]
        [Description(
            "Множитель вычисленного градиента. " +
            "Стандартное значение — 1.")]
        public double Scale { get; set; } = 1.0;

        [Category("Градиент")]
        [DisplayName("Смещение")]
        [Description(
            "Значение, добавляемое к вычисленному градиенту. " +
            "Обычно используется значение 0.")]
        public double Delta { get; set; } = 0.0;

        /// <summary>
        /// Also decides whether a Both result on colour input is returned as four channels.
        /// </summary>
        [Category("Входное изображение")]
        [DisplayName("Преобразовать в серый")]
        [Description(
            "Если включено, цветное изображение автоматически " +
            "преобразуется в оттенки серого перед вычислением градиента.")]
        public bool ConvertToGray { get; set; } = true;

        [Category("Границы изображения")]
        [DisplayName("Обработка границ")]
        [Description(
            "Определяет способ вычисления отсутствующих пикселей " +
            "за пределами изображения.")]
        public RotateBorderMode BorderMode { get; set; } =
            RotateBorderMode.Replicate;

        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => OpenCvBlockCatalog.Sobel.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.Sobel.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
