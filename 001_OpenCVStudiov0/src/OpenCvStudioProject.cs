using System.Xml.Serialization;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Root of the saved project XML. Blocks holds the processing chain; executors look up block
    /// parameters by name, so renaming a properties member breaks loading of saved values.
    /// </summary>
    [Serializable]
    [XmlRoot("OpenCvStudioProject")]
    public sealed class OpenCvStudioProject
    {
        /// <summary>
        /// Stored as an XML attribute on the root element, so readers can check it before reading
        /// the rest of the document.
        /// </summary>
        [XmlAttribute]
        public int FormatVersion { get; set; }

        public string ProjectName { get; set; } = string.Empty;

        public string ProjectDirectoryName { get; set; } = string.Empty;

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Relative to the project directory, defaulting to the project's fixed input image file
        /// name.
        /// </summary>
        public string InputImageRelativePath { get; set; }
            = ProjectManager.ProjectInputImageFileName;

        /// <summary>
        /// Serialized as a Blocks element with one Block child per entry; list order is kept on
        /// save and load.
        /// </summary>
        [XmlArray("Blocks")]
        [XmlArrayItem("Block")]
        public List<ProjectBlock> Blocks { get; set; } = new();
    }

    /// <summary>
    /// One step of the chain. Order gives its position and IsEnabled whether it runs; settings live
    /// as name/value strings in Parameters.
    /// </summary>
    [Serializable]
    public sealed class ProjectBlock
    {
        [XmlAttribute]
        public Guid Id { get; set; }

        [XmlAttribute]
        public int Order { get; set; }

        [XmlAttribute]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Executors are matched by this string against their BlockType, so it must equal the
        /// catalog type identifier.
        /// </summary>
        public string BlockType { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<BlockParameter> Parameters { get; set; } = new();

        public override string ToString() => Name;
    }

    /// <summary>
    /// One block setting stored as text. Executors parse Value with the invariant culture, so a
    /// comma decimal separator falls back to the default.
    /// </summary>
    [Serializable]
    public sealed class BlockParameter
    {
        [XmlAttribute]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Holds an assembly-qualified type name; defaults to string.
        /// </summary>
        [XmlAttribute]
        public string ValueType { get; set; } = typeof(string).AssemblyQualifiedName!;

        /// <summary>
        /// Written as the element's text, not as an attribute, so multi-line or long values
        /// survive.
        /// </summary>
        [XmlText]
        public string Value { get; set; } = string.Empty;

        public override string ToString() => Name;
    }
}
