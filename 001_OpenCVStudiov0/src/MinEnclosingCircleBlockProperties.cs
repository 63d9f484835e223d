using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Describes the minimum enclosing circle block. It has no settings.
    /// </summary>
    public sealed class MinEnclosingCircleBlockProperties
    {
        [Category("Блок")]
        [DisplayName("Название")]
        [ReadOnly(true)]
        public string Name =>
            "Мин охват. круг";

        [Category("Блок")]
        [DisplayName("Тип")]
        [ReadOnly(true)]
        public string BlockType =>
            "MinEnclosingCircle";
    }
}
