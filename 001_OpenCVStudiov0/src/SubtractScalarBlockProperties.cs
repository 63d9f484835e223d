/*
 * Settings for the Subtract Scalar block: one editable number, read by SubtractScalarExecutor
 * under the name Value, plus read-only catalog description, title and type for the property grid.
 * The default of 0 leaves pixels unchanged, and the executor rejects NaN and infinite values.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class SubtractScalarBlockProperties
    {
        /// <summary>
        /// Subtracted from every channel, because the executor passes Scalar.All(value).
        /// </summary>
        [Category("Параметры")]
        [DisplayName("Значение")]
        [Description("Значение, вычитаемое из каждого пикселя.")]
        public double Value { get; set; } = 0.0;

        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description =>
            OpenCvBlockCatalog.SubtractScalar.Description;

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName =>
            OpenCvBlockCatalog.SubtractScalar.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            OpenCvBlockCatalog.SubtractScalar.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
