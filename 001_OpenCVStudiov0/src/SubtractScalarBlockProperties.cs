using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid view of a subtract-scalar block; Value is the only stored parameter.
    /// </summary>
    public sealed class SubtractScalarBlockProperties
    {
        /// <summary>
        /// For multi-channel images only the first channel gets the value, because Scalar(value)
        /// leaves the other channels at 0.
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
