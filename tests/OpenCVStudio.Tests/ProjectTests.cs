/*
 * Checks what ProjectManager writes to disk: the folder layout of a new project, refused names,
 * saving and reopening, copied source images, and block orders kept contiguous. Several tests read
 * project.xml directly with LINQ to XML to see what was really written.
 */
using System.Xml.Linq;
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

public class ProjectTests
{
    private static string ProjectXml(Studio studio) => studio.Manager.CurrentProjectXmlPath!;

    /// <summary>
    /// Reads the Order attribute of each Block element in document order.
    /// </summary>
    private static int[] SavedOrders(Studio studio)
        => XDocument.Load(ProjectXml(studio)).Descendants("Block").Select(b => (int)b.Attribute("Order")!).ToArray();

    [Fact]
    public void NewProjectMakesItsFolderWithProjectXmlAndSubfolders()
    {
        using var studio = new Studio();

        string folder = Path.Combine(studio.Folder, "Test");
        Assert.Equal(Path.Combine(folder, "project.xml"), ProjectXml(studio));
        Assert.True(File.Exists(ProjectXml(studio)));
        // The Studio constructor already created the project named Test, and a fresh project
        // starts unmodified.
        Assert.All(new[] { "Images", "Results", "Blocks", "Settings" }, d => Assert.True(Directory.Exists(Path.Combine(folder, d))));
        Assert.False(studio.Manager.IsModified);
    }

    [Fact]
    public void RefusedNamesAndAnExistingFolderLeaveTheCurrentProject()
    {
        using var studio = new Studio();
        var project = studio.Manager.CurrentProject;

        // Blank and dot-only names are refused, and Test fails because its folder already exists.
        // In each case the current project object stays the same.
        Assert.Throws<ArgumentException>(() => studio.Manager.CreateNewProject(studio.Folder, "   "));
        Assert.Throws<ArgumentException>(() => studio.Manager.CreateNewProject(studio.Folder, "..."));
        Assert.Throws<IOException>(() => studio.Manager.CreateNewProject(studio.Folder, "Test"));

        Assert.Same(project, studio.Manager.CurrentProject);
    }

    [Fact]
    public void OpenProjectRestoresBlocksInOrderWithParametersAndSourceImage()
    {
        string xml;
        Guid blurId;
        using (var studio = new Studio())
        {
            using var image = Studio.Square();
            studio.AddSource(image);
            blurId = studio.Add("Blur").Id;
            studio.Add("GaussianBlur");
            studio.Set(studio.Manager.GetBlock(blurId)!, "KernelWidth", 9);
            studio.Manager.SaveProject();
            xml = ProjectXml(studio);

            // The reopened studio is made inside the first one's using block, because disposing a
            // Studio deletes the folder that holds the saved project.xml.
            using var reopened = new Studio();
            reopened.Manager.OpenProject(xml);
            // ReloadPipeline rebuilds the panel from the opened project before the controls are
            // checked. The Blur id surviving the round trip shows that ids are saved.
            reopened.Library.ReloadPipeline();

            var blocks = reopened.Manager.CurrentProject!.Blocks;
            Assert.Equal(new[] { "ImageSource", "Blur", "GaussianBlur" }, blocks.Select(b => b.BlockType));
            Assert.Equal(9, reopened.Manager.GetBlockParameter(blurId, "KernelWidth", 0));
            Assert.True(File.Exists(reopened.Manager.GetBlockImageFullPath(blocks[0].Id)));
            Assert.Equal(
                new[] { "ImageSource", "Blur", "GaussianBlur" },
                reopened.Pipeline.Controls.OfType<PipelineBlockControl>().OrderBy(c => c.Top).Select(c => c.ProjectBlock.BlockType));
        }
    }

    [Fact]
    public void SaveClearsTheModifiedMarkAndWritesTheChange()
    {
        using var studio = new Studio();
        var blur = studio.Add("Blur");
        studio.Set(blur, "KernelWidth", 7);
        Assert.True(studio.Manager.IsModified);

        studio.Manager.SaveProject();

        Assert.False(studio.Manager.IsModified);
        // Single also proves that the file holds exactly one KernelWidth parameter.
        var saved = XDocument.Load(ProjectXml(studio)).Descendants("Parameter").Single(p => (string)p.Attribute("Name")! == "KernelWidth");
        Assert.Equal("7", saved.Value);
    }

    [Fact]
    public void ChosenSourceImageIsCopiedIntoImagesAndReferencedRelatively()
    {
        using var studio = new Studio();
        using var image = Studio.Square();
        var source = studio.AddSource(image);

        string relative = studio.Manager.GetBlockParameter(source.Id, "ImageRelativePath", "");
        // The stored name is the main_source prefix given by Studio.Choose plus the png extension,
        // kept relative to the project folder.
        Assert.Equal(Path.Combine("Images", "main_source.png"), relative);
        Assert.True(File.Exists(Path.Combine(studio.Folder, "Test", relative)));
    }

    [Fact]
    public void AnImageOfAnotherTypeIsRefused()
    {
        using var studio = new Studio();
        var source = studio.Add("ImageSource");
        string text = Path.Combine(studio.Folder, "notes.txt");
        File.WriteAllText(text, "not an image");

        // A text file is refused, and the block keeps no image path.
        Assert.Throws<NotSupportedException>(() => studio.Manager.AddBlockImage(source.Id, text, "main_source"));
        Assert.Equal("", studio.Manager.GetBlockParameter(source.Id, "ImageRelativePath", ""));
    }

    [Fact]
    public void MovingAndDeletingKeepOrdersContiguousAndTheMainSourceFirst()
    {
        using var studio = new Studio();
        using var image = Studio.Square();
        var source = studio.AddSource(image);
        var blur = studio.Add("Blur");
        var gauss = studio.Add("GaussianBlur");

        studio.Library.SelectBlock(gauss.Id);
        // Orders start as source 0, Blur 1, GaussianBlur 2. Moving GaussianBlur up gives source,
        // GaussianBlur, Blur.
        Assert.True(studio.Library.MoveSelectedBlockUp());
        // Moving it up again would put it above the main source, and moving the source down would
        // take it off the top, so both moves are refused with a message box each. Answering closes
        // the boxes so the test keeps running.
        var refused = Studio.Answering(() =>
        {
            Assert.False(studio.Library.MoveSelectedBlockUp());
            studio.Library.SelectBlock(source.Id);
            Assert.False(studio.Library.MoveSelectedBlockDown());
        });
        Assert.Equal(2, refused.Count);

        studio.Library.SelectBlock(blur.Id);
        // Removing Blur, now last, leaves source and GaussianBlur at orders 0 and 1 in the model,
        // the saved file and the controls.
        Assert.True(studio.Library.RemoveSelectedBlock());
        studio.Manager.SaveProject();

        Assert.Equal(new[] { "ImageSource", "GaussianBlur" }, studio.Manager.CurrentProject!.Blocks.Select(b => b.BlockType));
        Assert.Equal(new[] { 0, 1 }, SavedOrders(studio));
        Assert.Equal(new[] { 0, 1 }, studio.Pipeline.Controls.OfType<PipelineBlockControl>().OrderBy(c => c.Top).Select(c => c.ProjectBlock.Order));
    }

    [Fact]
    public void ReopeningAFileWhoseOrdersHaveGapsNumbersThemAgain()
    {
        using var studio = new Studio();
        studio.Add("Blur");
        studio.Add("GaussianBlur");
        studio.Manager.SaveProject();
        var document = XDocument.Load(ProjectXml(studio));
        var blocks = document.Descendants("Block").ToList();
        // Blur gets order 7 and GaussianBlur 3, taking the file to list blocks in the order they
        // were added. Opening sorts them by order and renumbers them from 0, giving GaussianBlur 0
        // and Blur 1.
        blocks[0].SetAttributeValue("Order", 7);
        blocks[1].SetAttributeValue("Order", 3);
        document.Save(ProjectXml(studio));

        studio.Manager.OpenProject(ProjectXml(studio));

        Assert.Equal(new[] { "GaussianBlur", "Blur" }, studio.Manager.CurrentProject!.Blocks.Select(b => b.BlockType));
        Assert.Equal(new[] { 0, 1 }, studio.Manager.CurrentProject.Blocks.Select(b => b.Order));
    }
}
