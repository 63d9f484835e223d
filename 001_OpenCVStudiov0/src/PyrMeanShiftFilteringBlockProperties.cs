using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a mean-shift block; member names are the parameter keys the executor
    /// reads.
    /// </summary>
    public sealed class PyrMeanShiftFilteringBlockProperties
    {
        [Category("Mean Shift")]
        [DisplayName("Пространственный радиус")]
        [Description(
            "Радиус поиска соседних пикселей по координатам изображения. " +
            "Чем больше значение, тем крупнее сглаживаемые области.")]
        public double SpatialRadius { get; set; } = 21.0;

        [Category("Mean Shift")]
        [DisplayName("Цветовой радиус")]
        [Description(
            "Максимальное различие цветов, при котором пиксели " +
            "считаются принадлежащими одной цветовой области.")]
        public double ColorRadius { get; set; } = 51.0;

        /// <summary>
        /// The executor accepts 0 to 8.
        /// </summary>
        [Category("Пирамида изображения")]
        [DisplayName("Максимальный уровень")]
        [Description(
            "Количество дополнительных уровней пирамиды изображения. " +
            "Значение 0 отключает использование дополнительных уровней.")]
        public int MaxLevel { get; set; } = 1;

        /// <summary>
        /// The executor accepts 1 to 100.
        /// </summary>
        [Category("Критерий остановки")]
        [DisplayName("Максимум итераций")]
        [Description(
            "Максимальное количество итераций поиска среднего значения.")]
        public int MaxIterations { get; set; } = 5;

        /// <summary>
        /// The executor accepts 0 to 100; it is passed as the Eps part of the stop criterion.
        /// </summary>
        [Category("Критерий остановки")]
        [DisplayName("Точность")]
        [Description(
            "Минимальное изменение положения или цвета, после которого " +
            "итерационный поиск считается завершённым.")]
        public double Epsilon { get; set; } = 1.0;

        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => OpenCvBlockCatalog.PyrMeanShiftFiltering.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => OpenCvBlockCatalog.PyrMeanShiftFiltering.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
