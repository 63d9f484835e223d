/*
 * Settings for the Scharr block shown in a property grid; ScharrExecutor reads each one by its
 * property name and falls back to the same defaults as here. Unlike SobelBlockProperties there is
 * no kernel size, because the Scharr operator uses a fixed 3x3 kernel.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class ScharrBlockProperties
    {
        /// <summary>
        /// Picks which Cv2.Scharr calls ScharrExecutor makes: X uses dx=1, Y uses dy=1, and Both
        /// runs both and blends their 8-bit magnitudes.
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
        /// Passed straight to Cv2.Scharr, which multiplies each derivative by it before Delta is
        /// added.
        /// </summary>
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
        /// When on, colour input is reduced to one gray channel before differentiation, and a Both
        /// result is then expanded to four channels.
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
        public string BlockName => OpenCvBlockCatalog.Scharr.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.Scharr.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
