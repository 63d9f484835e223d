/*
 * Drives the block library through a Studio fixture, which joins a temporary project to a tree
 * view, pipeline panel, property grid and executor. The tests check the tree, where added blocks
 * land, selection, refused parameter values and partial runs. Each test builds and disposes its
 * own Studio.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using OpenCVStudio_v0;

namespace OpenCVStudio.Tests;

public class LibraryTests
{
    /// <summary>
    /// Returns the pipeline block controls sorted by Top, so index 0 is the control drawn highest
    /// in the panel.
    /// </summary>
    private static PipelineBlockControl[] Controls(Studio studio)
        => studio.Pipeline.Controls.OfType<PipelineBlockControl>().OrderBy(c => c.Top).ToArray();

    /// <summary>
    /// Collects every Label text in the control and, recursively, in all its nested controls, so a
    /// label inside a child panel is still found.
    /// </summary>
    private static List<string> Labels(Control control)
        => control.Controls.OfType<Label>().Select(l => l.Text).Concat(control.Controls.Cast<Control>().SelectMany(Labels)).ToList();

    [Fact]
    public void TheTreeShowsEveryRegisteredBlockUnderItsCategoryAndMarksTheUnimplemented()
    {
        using var studio = new Studio();

        // Flattens the two-level tree into (category, block) pairs. Top-level nodes are
        // categories, and their children are blocks whose Tag holds the BlockDescriptor.
        var blockNodes = studio.Tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>().Select(n => (Category: c, Node: n))).ToList();

        Assert.Equal(studio.Library.AvailableBlocks.Count, blockNodes.Count);
        // Each block node must sit under the node whose text is its descriptor's category display
        // name.
        Assert.All(blockNodes, x => Assert.Equal(BlockCategoryNames.GetName(((BlockDescriptor)x.Node.Tag).Category), x.Category.Text));
        var moments = blockNodes.Single(x => x.Node.Name == "Moments").Node;
        Assert.Equal("Моменты контура [позже]", moments.Text);
        Assert.Equal(Color.DimGray, moments.ForeColor);
        // An unimplemented block is shown greyed, yet adding it throws and leaves the project
        // empty.
        Assert.Throws<NotSupportedException>(() => studio.Add("Moments"));
        Assert.Empty(studio.Manager.CurrentProject!.Blocks);
    }

    [Fact]
    public void AddedBlocksLandWhereTheCodePutsThemWithDefaultsAndAControl()
    {
        using var studio = new Studio();
        // The blocks are added as Blur, ImageSource, SecondImageSource, yet the project lists both
        // sources ahead of Blur, so AddBlock places sources first.
        var blur = studio.Add("Blur");
        var source = studio.Add("ImageSource");
        var second = studio.Add("SecondImageSource");

        Assert.Equal(new[] { source.Id, second.Id, blur.Id }, studio.Manager.CurrentProject!.Blocks.Select(b => b.Id));
        Assert.Equal(5, studio.Manager.GetBlockParameter(blur.Id, "KernelWidth", 0));
        // Blur is third from the top, matching its project order, and the asserted "3" label
        // matches that third place.
        var control = Controls(studio)[2];
        Assert.Same(blur, control.ProjectBlock);
        var texts = Labels(control);
        Assert.Contains("3", texts);
        Assert.Contains("Размытие", texts);
        Assert.Contains("Blur", texts);
    }

    [Fact]
    public void ASecondImageIsRefusedBeforeAMainOneAndTheMainOneOnlyOnce()
    {
        using var studio = new Studio();

        // A second image is refused while no main source exists, and a second main source is
        // refused too. Neither refusal leaves a block or control behind.
        Assert.Throws<InvalidOperationException>(() => studio.Add("SecondImageSource"));
        studio.Add("ImageSource");
        Assert.Throws<InvalidOperationException>(() => studio.Add("ImageSource"));
        Assert.Single(studio.Manager.CurrentProject!.Blocks);
        Assert.Single(Controls(studio));
    }

    [Fact]
    public void SelectingABlockMarksItsControlAndShowsItsParametersInTheGrid()
    {
        using var studio = new Studio();
        var blur = studio.Add("Blur");
        studio.Add("GaussianBlur");

        studio.Library.SelectBlock(blur.Id);

        Assert.IsType<BlurBlockProperties>(studio.Grid.SelectedObject);
        // Only the selected block's control takes the highlight colour; the other keeps white.
        Assert.Equal(Color.LightSteelBlue, Controls(studio)[0].BackColor);
        Assert.Equal(Color.White, Controls(studio)[1].BackColor);
    }

    [Fact]
    public void ABlockTypeWithNoPropertiesClassShowsTheBlockItself()
    {
        using var studio = new Studio();
        using var image = Studio.Square();
        var source = studio.AddSource(image);

        studio.Library.SelectBlock(source.Id);

        Assert.Same(source, studio.Grid.SelectedObject);
    }

    [Fact]
    public void EditingAParameterChangesTheProjectAndARefusedValueKeepsTheOldOne()
    {
        using var studio = new Studio();
        var blur = studio.Add("Blur");
        // Saving first clears the modified mark, so the later IsModified check proves that the
        // edit set it.
        studio.Manager.SaveProject();

        studio.Set(blur, "KernelWidth", 9);
        Assert.Equal(9, studio.Manager.GetBlockParameter(blur.Id, "KernelWidth", 0));
        Assert.True(studio.Manager.IsModified);

        // Studio.Set goes through reflection, so the setter's exception arrives wrapped in
        // TargetInvocationException.
        var refused = Assert.Throws<TargetInvocationException>(() => studio.Set(blur, "SigmaX", -1.0));
        Assert.IsType<ArgumentOutOfRangeException>(refused.InnerException);
        // The fallback 5.0 is not returned, so the stored 0.0 is still there and the refused value
        // was never written.
        Assert.Equal(0.0, studio.Manager.GetBlockParameter(blur.Id, "SigmaX", 5.0));
    }

    [Theory]
    [InlineData("AdaptiveThreshold", "BlockSize", 4)]
    [InlineData("AdaptiveThreshold", "C", 300.0)]
    [InlineData("AddBorder", "Left", -1)]
    [InlineData("AddBorder", "BorderValue", 256.0)]
    [InlineData("BilateralFilter", "Diameter", 0)]
    [InlineData("Blur", "KernelWidth", 4)]
    [InlineData("BrightnessContrast", "Contrast", 11.0)]
    [InlineData("Canny", "ApertureSize", 4)]
    [InlineData("Canny", "Threshold2", 10.0)]
    [InlineData("CLAHE", "ClipLimit", -1.0)]
    [InlineData("ColorChannel", "Channel", 3)]
    [InlineData("Crop", "Width", 0)]
    [InlineData("GammaCorrection", "Gamma", 0.0)]
    [InlineData("GaussianBlur", "KernelWidth", 4)]
    [InlineData("Laplacian", "KernelSize", 4)]
    [InlineData("MedianBlur", "KernelSize", 4)]
    [InlineData("Morphology", "KernelWidth", 4)]
    [InlineData("Normalize", "Alpha", double.NaN)]
    [InlineData("PyrDown", "BorderMode", RotateBorderMode.Constant)]
    [InlineData("PyrUp", "Levels", 7)]
    [InlineData("Resize", "Width", 0)]
    [InlineData("Rotate", "Scale", 0.0)]
    [InlineData("Scharr", "Scale", 0.0)]
    [InlineData("SimpleThreshold", "ThresholdValue", 300.0)]
    [InlineData("Sobel", "KernelSize", 4)]
    [InlineData("Translate", "BorderValue", 256.0)]
    public void TheGridRefusesAValueTheBlockCannotTake(string blockType, string property, object value)
    {
        using var studio = new Studio();

        // Each row names a block, one of its grid properties and a value it cannot take. The
        // setter must throw an ArgumentException or a subclass of it.
        var refused = Assert.Throws<TargetInvocationException>(() => studio.Set(studio.Add(blockType), property, value));

        Assert.IsAssignableFrom<ArgumentException>(refused.InnerException);
    }

    [Fact]
    public void RunStopsAtTheBlockAskedForAndSkipsADisabledBlock()
    {
        using var studio = new Studio();
        // Builds a 32x64 picture whose columns 0 to 31 are white and whose columns 32 to 63 are
        // black.
        using var image = new Mat(32, 64, MatType.CV_8UC3, Scalar.All(0));
        image.ColRange(0, 32).SetTo(Scalar.All(255));
        studio.AddSource(image);
        var blur = studio.Add("GaussianBlur");
        var flip = studio.Add("Flip");

        // The run stops at the blur, before Flip. Column 2 lies well inside the white half, so it
        // stays 255.
        using (var toBlur = studio.Executor.ExecuteToBlock(blur.Id))
        {
            Assert.Equal(blur.Id, toBlur.LastExecutedBlockId);
            Assert.Equal(255, toBlur.Image.At<Vec3b>(16, 2).Item0);
        }

        // With the blur disabled, the full run ends at Flip. The white half now lies at columns 32
        // to 63, as a left-right mirror of the source would put it.
        blur.IsEnabled = false;
        using var all = studio.Executor.ExecuteAll();
        Assert.Equal(flip.Id, all.LastExecutedBlockId);
        Assert.Equal(0, all.Image.At<Vec3b>(16, 31).Item0);
        Assert.Equal(255, all.Image.At<Vec3b>(16, 32).Item0);
    }
}
