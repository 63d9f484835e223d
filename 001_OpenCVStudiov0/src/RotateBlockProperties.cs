/*
 * Settings for the Rotate block in a property grid. RotateExecutor reads each value by its
 * property name and, when a value is missing or unparsable, uses the same default as here: 90
 * degrees, scale 1, expanded canvas, Linear, Constant border and value 0.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class RotateBlockProperties
    {
        /// <summary>
        /// Degrees, passed unchanged to Cv2.GetRotationMatrix2D and also used to size the expanded
        /// canvas.
        /// </summary>
        [Category("Поворот")]
        [DisplayName("Угол, °")]
        [Description(
            "Положительное значение поворачивает изображение " +
            "против часовой стрелки, отрицательное — по часовой.")]
        public double Angle { get; set; } = 90.0;

        /// <summary>
        /// Scales the rotated image and, with ExpandCanvas on, the output size too: at scale 2 and
        /// angle 0 a 100x50 image gets a 200x100 canvas.
        /// </summary>
        [Category("Поворот")]
        [DisplayName("Масштаб")]
        [Description(
            "Масштаб изображения во время поворота. " +
            "1,0 сохраняет исходный масштаб.")]
        public double Scale { get; set; } = 1.0;

        /// <summary>
        /// When off, the output keeps the input's width and height, and corners that rotate outside
        /// are cut off.
        /// </summary>
        [Category("Поворот")]
        [DisplayName("Расширять холст")]
        [Description(
            "Увеличивает размер результата так, " +
            "чтобы повёрнутое изображение не обрезалось по краям.")]
        public bool ExpandCanvas { get; set; } = true;

        [Category("Качество")]
        [DisplayName("Интерполяция")]
        [Description(
            "Способ вычисления пикселей при повороте. " +
            "Linear подходит для большинства изображений, " +
            "Nearest — для бинарных масок.")]
        public ResizeInterpolation Interpolation { get; set; }
            = ResizeInterpolation.Linear;

        [Category("Границы")]
        [DisplayName("Заполнение")]
        [Description(
            "Способ заполнения областей, появившихся после поворота.")]
        public RotateBorderMode BorderMode { get; set; }
            = RotateBorderMode.Constant;

        [Category("Границы")]
        [DisplayName("Значение фона")]
        [Description(
            "Значение заполнения границ в режиме Constant. " +
            "0 — чёрный, 255 — белый.")]
        public double BorderValue { get; set; } = 0.0;

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => OpenCvBlockCatalog.Rotate.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.Rotate.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
