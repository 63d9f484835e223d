/*
 * Settings object for the Resize block, shown in a property grid that groups and labels the
 * properties through the ComponentModel attributes. ResizeExecutor reads the saved values back
 * under these property names via nameof, and its fallback values match the defaults here, so a
 * rename or a new default has to be made on both sides. The last three properties only display
 * catalog data and are read-only.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class ResizeBlockProperties
    {
        /// <summary>
        /// Any value other than ExactSize makes ResizeExecutor use ScalePercent and ignore Width,
        /// Height and KeepAspectRatio.
        /// </summary>
        [Category("Размер")]
        [DisplayName("Режим")]
        [Description(
            "ExactSize задаёт точную ширину и высоту. " +
            "ScalePercent изменяет размер в процентах.")]
        public ResizeMode Mode { get; set; } = ResizeMode.ExactSize;

        [Category("Размер")]
        [DisplayName("Ширина")]
        [Description(
            "Целевая ширина изображения в пикселях. " +
            "Используется в режиме ExactSize.")]
        public int Width { get; set; } = 800;

        [Category("Размер")]
        [DisplayName("Высота")]
        [Description(
            "Целевая высота изображения в пикселях. " +
            "Используется в режиме ExactSize.")]
        public int Height { get; set; } = 600;

        [Category("Размер")]
        [DisplayName("Масштаб, %")]
        [Description(
            "Размер результата относительно исходного изображения. " +
            "100 — исходный размер, 50 — уменьшение в два раза.")]
        public double ScalePercent { get; set; } = 100.0;

        /// <summary>
        /// In ResizeExecutor this fits the image inside Width by Height without distorting it, so
        /// one side may come out smaller than requested.
        /// </summary>
        [Category("Размер")]
        [DisplayName("Сохранять пропорции")]
        [Description(
            "При включении ширина считается основной, " +
            "а высота вычисляется автоматически.")]
        public bool KeepAspectRatio { get; set; }

        [Category("Качество")]
        [DisplayName("Интерполяция")]
        [Description(
            "Способ вычисления новых пикселей. Area рекомендуется " +
            "для уменьшения, Linear или Cubic — для увеличения.")]
        public ResizeInterpolation Interpolation { get; set; }
            = ResizeInterpolation.Area;

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName => OpenCvBlockCatalog.Resize.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.Resize.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
