/*
 * Display-only description of the Sqrt block for a property grid: a fixed operation label, the
 * catalog description, title and type, and a position, all read-only. There are no settings to
 * edit, so nothing here is read back as a parameter.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    public sealed class SqrtBlockProperties
    {
        [Category("Информация")]
        [DisplayName("Операция")]
        [ReadOnly(true)]
        public string Operation => "Cv2.Sqrt";

        [Category("Информация")]
        [DisplayName("Описание")]
        [ReadOnly(true)]
        public string Description =>
            OpenCvBlockCatalog.Sqrt.Description;

        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string BlockName =>
            OpenCvBlockCatalog.Sqrt.Title;

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            OpenCvBlockCatalog.Sqrt.Type;

        [Category("Блок")]
        [DisplayName("Позиция")]
        [ReadOnly(true)]
        public int Position { get; }
    }
}
