using System.Windows.Forms;
using OpenCVStudio_v0;

// Mono's Windows Forms crashes when test classes build Studio controls on parallel threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OpenCVStudio.Tests;

/// <summary>
/// A project in a temporary folder, joined to the block library, pipeline panel, property grid and
/// pipeline executor as MainForm joins them.
/// </summary>
internal sealed class Studio : IDisposable
{
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "ocvs-" + Guid.NewGuid().ToString("N"));
    public ProjectManager Manager { get; } = new();
    public TreeView Tree { get; } = new();
    public Panel Pipeline { get; } = new();
    public PropertyGrid Grid { get; } = new();
    public BlockLibraryController Library { get; }
    public PipelineExecutor Executor { get; }

    public Studio()
    {
        Directory.CreateDirectory(Folder);
        Executor = new PipelineExecutor(Manager);
        Library = new BlockLibraryController(Tree, Pipeline, Manager, Grid);
        Manager.CreateNewProject(Folder, "Test");
    }

    public ProjectBlock Add(string blockType)
        => Library.AddBlock(Library.AvailableBlocks.First(d => d.BlockType == blockType))!;

    /// <summary>
    /// Adds a source block and gives it the image, as the block's 📁 button does.
    /// </summary>
    public ProjectBlock AddSource(Mat image, string blockType = "ImageSource")
    {
        var block = Add(blockType);
        string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".png");
        Cv2.ImWrite(path, image);
        Manager.AddBlockImage(block.Id, path, blockType == "ImageSource" ? "main_source" : "second_source");
        return block;
    }

    /// <summary>
    /// Sets a property of the block's grid object, as the property grid does.
    /// </summary>
    public void Set(ProjectBlock block, string property, object value)
    {
        var target = BlockPropertiesFactory.Create(Manager, block);
        target.GetType().GetProperty(property)!.SetValue(target, value);
    }

    /// <summary>
    /// A black square picture with a white square in its middle.
    /// </summary>
    public static Mat Square(int size = 64, int channels = 3)
    {
        var image = new Mat(size, size, MatType.CV_8UC(channels), Scalar.All(0));
        Cv2.Rectangle(image, new Rect(size / 4, size / 4, size / 2, size / 2), Scalar.All(255), -1);
        return image;
    }

    public void Dispose()
    {
        Library.Dispose();
        Tree.Dispose();
        Pipeline.Dispose();
        Grid.Dispose();
        Directory.Delete(Folder, true);
    }
}
