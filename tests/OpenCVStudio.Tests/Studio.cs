using System.Windows.Forms;
using OpenCVStudio_v0;

// Windows Forms under Mono is not safe to drive from several test threads at once.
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
        Choose(block, image);
        return block;
    }

    /// <summary>
    /// Gives a source block an image, as its 📁 button does.
    /// </summary>
    public void Choose(ProjectBlock source, Mat image)
    {
        string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".png");
        Cv2.ImWrite(path, image);
        Manager.AddBlockImage(source.Id, path, source.BlockType == "ImageSource" ? "main_source" : "second_source");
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
    /// A square colour picture of one colour.
    /// </summary>
    public static Mat Filled(Scalar color, int size = 64)
        => new(size, size, MatType.CV_8UC3, color);

    /// <summary>
    /// A black square picture with a white square in its middle.
    /// </summary>
    public static Mat Square(int size = 64, int channels = 3)
    {
        var image = new Mat(size, size, MatType.CV_8UC(channels), Scalar.All(0));
        Cv2.Rectangle(image, new Rect(size / 4, size / 4, size / 2, size / 2), Scalar.All(255), -1);
        return image;
    }

    /// <summary>
    /// Runs an action, closing each message box it shows; returns the boxes' titles.
    /// </summary>
    public static List<string> Answering(Action action)
    {
        var titles = new List<string>();
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (_, _) =>
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
            {
                titles.Add(box.Text);
                box.Close();
            }
        };
        timer.Start();
        action();
        return titles;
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
