/*
 * Serializable pipeline step and its named parameters, each stored as text with its runtime type
 * name beside it; ProjectManager converts the values on write and read.
 */
using System.Xml.Serialization;

namespace OpenCVStudio_v0;

[Serializable]
public sealed class ProjectBlock
{
    /// <summary>
    /// A fresh Id is generated on construction; when XmlSerializer reads a block, the stored
    /// attribute replaces it.
    /// </summary>
    [XmlAttribute]
    public Guid Id { get; set; } = Guid.NewGuid();

    [XmlAttribute]
    public int Order { get; set; }

    [XmlAttribute]
    public bool IsEnabled { get; set; } = true;

    public string BlockType { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    [XmlArray("Parameters")]
    [XmlArrayItem("Parameter")]
    public List<BlockParameter> Parameters { get; set; } = [];

    /// <summary>
    /// Shows the 1-based position, e.g. Order 2 named Blur gives "3. Blur".
    /// </summary>
    public override string ToString()
    {
        return IsEnabled
            ? $"{Order + 1}. {Name}"
            : $"{Order + 1}. {Name} (выключен)";
    }
}

[Serializable]
public sealed class BlockParameter
{
    [XmlAttribute]
    public string Name { get; set; } = string.Empty;

    [XmlAttribute]
    public string ValueType { get; set; } = typeof(string).FullName!;

    /// <summary>
    /// XmlText stores Value as the element's text content rather than as a child element.
    /// </summary>
    [XmlText]
    public string Value { get; set; } = string.Empty;

    public override string ToString()
    {
        return $"{Name} = {Value}";
    }
}
