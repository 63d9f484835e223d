/*
 * Holds one block type string, shown as read-only under the Блок category.
 */
using System.ComponentModel;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class ProjectViewStub
{
    [Category("Блок")]
    [DisplayName("Тип блока")]
    [ReadOnly(true)]
    public string BlockType { get; set; } = "";
}
