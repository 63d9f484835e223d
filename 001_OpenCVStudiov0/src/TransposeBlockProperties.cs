/*
 * Shows only a transpose block's read-only name and type, because transposing takes no parameters.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0;

public sealed class TransposeBlockProperties
{
    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string Name { get; private set; } = string.Empty;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType { get; private set; } = string.Empty;
}
