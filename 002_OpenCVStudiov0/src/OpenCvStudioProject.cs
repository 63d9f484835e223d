/*
 * Root record that XmlSerializer writes to and reads from the project file; ProjectManager fills
 * it on create, reloads it on open, and keeps the ordered block list in Blocks.
 */
using System.Xml.Serialization;

namespace OpenCVStudio_v0;

[Serializable]
[XmlRoot("OpenCvStudioProject")]
public sealed class OpenCvStudioProject
{
    [XmlAttribute]
    public int FormatVersion { get; set; } = 1;

    public string ProjectName { get; set; } = string.Empty;

    public string ProjectDirectoryName { get; set; } = string.Empty;

    public DateTime CreatedAt { get; set; }

    public DateTime UpdatedAt { get; set; }

    public string InputImageRelativePath { get; set; } = string.Empty;

    [XmlArray("Blocks")]
    [XmlArrayItem("Block")]
    public List<ProjectBlock> Blocks { get; set; } = [];
}
