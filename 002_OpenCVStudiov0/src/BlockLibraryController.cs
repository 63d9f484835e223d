/*
 * Keeps a catalog of block descriptors in a TreeView and the current project's pipeline in a Panel
 * in step with a ProjectManager. The constructor builds and sorts the catalog from the Register
 * methods, then fills the tree. Adding a block, by double-click or AddSelectedBlock, validates the
 * descriptor, stores the block through ProjectManager, seeds its default parameters and creates a
 * PipelineBlockControl for it. Selection, move, delete, preview and file requests from those
 * controls all go through selectedControl, which SelectVisualControl sets and mirrors into the
 * optional PropertyGrid. After any change to the order, RefreshVisualBlockOrder copies Order
 * values to the controls and ArrangePipelineBlocks lays them out from top to bottom.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Управляет каталогом блоков, pipeline-панелью и свойствами выбранного блока.
/// </summary>
public sealed partial class BlockLibraryController : IDisposable
{
    /// <summary>
    /// Layout constants for ArrangePipelineBlocks: blocks start 12 pixels from the left and top
    /// edges, and each row advances by BlockHeight plus BlockSpacing, which is 82 pixels.
    /// </summary>
    private const int BlockLeft = 12;
    private const int BlockTop = 12;
    private const int BlockSpacing = 10;
    /// <summary>
    /// Every control is forced to this height in ArrangePipelineBlocks. Whatever height a control
    /// asks for is overwritten on each layout pass.
    /// </summary>
    private const int BlockHeight = 72;
    private readonly TreeView treeViewBlocks;
    private readonly Panel panelPipeline;
    /// <summary>
    /// Optional. Every write to it below is guarded by a null check, so the controller also works
    /// without a property panel.
    /// </summary>
    private readonly PropertyGrid? propertyGridBlock;
    private readonly ProjectManager projectManager;
    /// <summary>
    /// Filled once by CreateBlockLibrary during construction and kept sorted. FindDescriptor,
    /// ContainsSource and the layout code all read it.
    /// </summary>
    private readonly List<BlockDescriptor> availableBlocks = [];
    /// <summary>
    /// The control that is currently highlighted, or null when nothing is selected.
    /// RemoveSelectedBlock and the move methods act on it, so handlers set it before calling them.
    /// </summary>
    private PipelineBlockControl? selectedControl;
    /// <summary>
    /// Makes a second Dispose call return at once instead of detaching handlers and clearing
    /// controls again.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Вызывается после успешного добавления блока в проект и pipeline-панель.
    /// </summary>
    public event EventHandler<ProjectBlockEventArgs>? BlockAdded;

    /// <summary>
    /// Вызывается после выбора блока в pipeline-панели.
    /// </summary>
    public event EventHandler<ProjectBlockEventArgs>? BlockSelected;

    /// <summary>
    /// Вызывается когда пользователь запросил предварительный просмотр блока.
    /// </summary>
    public event EventHandler<ProjectBlockEventArgs>? PreviewRequested;

    /// <summary>
    /// Создаёт контроллер каталога блоков и pipeline-панели.
    /// </summary>
    public BlockLibraryController(TreeView treeViewBlocks, Panel panelPipeline, ProjectManager projectManager, PropertyGrid? propertyGridBlock = null)
    {
        // Only propertyGridBlock may be null. The other three dependencies are required, and a
        // null one stops construction here.
        this.treeViewBlocks = treeViewBlocks ?? throw new ArgumentNullException(nameof(treeViewBlocks));
        this.panelPipeline = panelPipeline ?? throw new ArgumentNullException(nameof(panelPipeline));
        this.projectManager = projectManager ?? throw new ArgumentNullException(nameof(projectManager));
        this.propertyGridBlock = propertyGridBlock;

        // Order matters: FillTreeView reads availableBlocks, so the catalog must be built before
        // the tree is filled.
        ConfigureControls();
        CreateBlockLibrary();
        FillTreeView();

        // These three subscriptions are the ones Dispose detaches. The handlers on each pipeline
        // control are attached separately in AddVisualBlock.
        this.treeViewBlocks.NodeMouseDoubleClick += TreeViewBlocks_NodeMouseDoubleClick;
        this.panelPipeline.Resize += PanelPipeline_Resize;
        this.projectManager.ProjectChanged += ProjectManager_ProjectChanged;
    }

    /// <summary>
    /// Все блоки, доступные в каталоге приложения.
    /// </summary>
    public IReadOnlyList<BlockDescriptor> AvailableBlocks => availableBlocks;

    /// <summary>
    /// Создаёт полный каталог блоков приложения.
    /// </summary>
    private void CreateBlockLibrary()
    {
        // Clearing first means a repeated build replaces the catalog instead of appending
        // duplicates.
        availableBlocks.Clear();

        // The call order has no effect on how the catalog is displayed, because the Sort below
        // orders all entries by category and then by name.
        RegisterInputOutputBlocks();
        RegisterColorChannelBlocks();
        RegisterImageGeometryBlocks();
        RegisterFilteringBlocks();
        RegisterGradientBlocks();
        RegisterThresholdBlocks();
        RegisterMorphologyBlocks();
        RegisterSingleImageMathBlocks();
        RegisterTwoImageMathBlocks();
        RegisterHistogramBlocks();
        RegisterStatisticsBlocks();
        RegisterContourBlocks();
        RegisterContourGeometryBlocks();
        RegisterSegmentationBlocks();
        RegisterRegistrationBlocks();
        RegisterGeometricTransformBlocks();
        RegisterMultiImageBlocks();
        RegisterDiagnosticBlocks();

        // Orders first by the BlockCategory value, then by display name. Two blocks in the same
        // category fall through to the name comparison.
        availableBlocks.Sort((left, right) =>
        {
            var categoryCompare = left.Category.CompareTo(right.Category);

            if (categoryCompare != 0)
            {
                return categoryCompare;
            }

            // The name comparison ignores case and uses the current culture, so two names that
            // differ only in letter case compare as equal.
            return string.Compare(
                left.DisplayName,
                right.DisplayName,
                StringComparison.CurrentCultureIgnoreCase);
        });
    }

    /// <summary>
    /// Добавляет описание одного блока в каталог.
    /// </summary>
    private void RegisterBlock(
        string blockType,
        string displayName,
        string description,
        BlockCategory category,
        BlockDataType inputType,
        BlockDataType outputType,
        bool isImplemented = false,
        bool allowMultiple = true,
        bool canMove = true,
        bool hasFileSelection = false,
        SourceImageSlot sourceSlot = SourceImageSlot.None)
    {
        // Nothing checks for an existing entry with the same block type. A repeated type becomes a
        // second entry, and FindDescriptor returns whichever of the two comes first after sorting.
        var descriptor = new BlockDescriptor(
            blockType,
            displayName,
            description,
            category,
            inputType,
            outputType,
            isImplemented,
            allowMultiple,
            canMove,
            hasFileSelection,
            sourceSlot);

        availableBlocks.Add(descriptor);
    }

    /// <summary>
    /// Возвращает блоки текущего проекта в порядке сохранения pipeline.
    /// </summary>
    private List<ProjectBlock> GetOrderedProjectBlocks()
    {
        // With no open project the result is an empty list rather than null, so callers can index
        // into it without a null check.
        if (projectManager.CurrentProject == null)
        {
            return [];
        }

        // OrderBy is a stable sort, so blocks that share an Order value keep the sequence they
        // have in the project's Blocks list.
        return projectManager
            .CurrentProject
            .Blocks
            .OrderBy(block => block.Order)
            .ToList();
    }

    /// <summary>
    /// Проверяет, можно ли переместить блок в указанном направлении.
    /// </summary>
    private bool CanMoveBlock(ProjectBlock movingBlock, int direction)
    {
        // Only single steps are accepted: -1 means up and +1 means down. Any other value throws an
        // exception rather than returning false.
        ArgumentNullException.ThrowIfNull(movingBlock);
        if (direction != -1 && direction != 1)
        {
            throw new ArgumentOutOfRangeException(nameof(direction), direction, "Направление должно быть -1 или 1.");
        }

        // A block whose type is missing from the catalog cannot be moved. The user sees an error
        // box and the method returns false.
        var movingDescriptor = FindDescriptor(movingBlock.BlockType);

        if (movingDescriptor == null)
        {
            MessageBox.Show(
                "Не найдено описание блока «" + movingBlock.BlockType + "».",
                "Ошибка перемещения",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            return false;
        }

        // A block registered with canMove false, such as ImageSource, is refused here before its
        // position is looked up.
        if (!movingDescriptor.CanMove)
        {
            MessageBox.Show(
                "Данный блок нельзя перемещать.",
                "Перемещение блока",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            return false;
        }

        var orderedBlocks = GetOrderedProjectBlocks();
        // The block is found by Id in a freshly ordered snapshot, so its index reflects the saved
        // Order values rather than the order of the panel's controls.
        var currentIndex = orderedBlocks.FindIndex(block => block.Id == movingBlock.Id);

        if (currentIndex < 0)
        {
            MessageBox.Show(
                "Перемещаемый блок не найден в проекте.",
                "Ошибка перемещения",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            return false;
        }

        // Example: with blocks ImageSource, Blur and Canny, moving Canny up starts at currentIndex
        // 2 and gives targetIndex 1, which is Blur.
        var targetIndex = currentIndex + direction;

        // Moving the first block up or the last block down returns false without showing a
        // message.
        if (targetIndex < 0 || targetIndex >= orderedBlocks.Count)
        {
            return false;
        }

        var targetBlock = orderedBlocks[targetIndex];
        var targetDescriptor = FindDescriptor(targetBlock.BlockType);

        // A block may not swap places with an image source. For example, moving Blur up from index
        // 1 targets ImageSource at index 0 and is refused. A target whose type is unknown is not
        // treated as a source.
        if (targetDescriptor?.IsImageSource == true)
        {
            MessageBox.Show(
                "Через блок источника нельзя переместить блок.",
                "Перемещение блока",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            return false;
        }

        return true;
    }

    /// <summary>
    /// Ищет описание блока по типу блока.
    /// </summary>
    private BlockDescriptor? FindDescriptor(string blockType)
    {
        // A null, empty or whitespace type returns null rather than matching an entry.
        if (string.IsNullOrWhiteSpace(blockType))
        {
            return null;
        }

        // The match ignores case under ordinal comparison, so "imagesource" finds the ImageSource
        // descriptor.
        return availableBlocks.FirstOrDefault(descriptor =>
            string.Equals(
                descriptor.BlockType,
                blockType,
                StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Возвращает индекс вставки нового блока для специальных блоков источников.
    /// </summary>
    private int? GetBlockInsertIndex(BlockDescriptor descriptor)
    {
        ArgumentNullException.ThrowIfNull(descriptor);

        // The main source asks for the first position and the second source asks for position 1,
        // just after it. Every other block passes null and leaves its placement to
        // ProjectManager.AddBlock.
        if (descriptor.SourceSlot == SourceImageSlot.Main)
        {
            return 0;
        }

        if (descriptor.SourceSlot == SourceImageSlot.Second)
        {
            return 1;
        }

        return null;
    }

    /// <summary>
    /// Проверяет, можно ли добавить выбранный блок в текущий проект.
    /// </summary>
    private void ValidateBlockCanBeAdded(BlockDescriptor descriptor)
    {
        // The checks run in a fixed order: open project, implemented, single instance, and then
        // the second-source prerequisite. The first check that fails decides which exception is
        // thrown.
        ArgumentNullException.ThrowIfNull(descriptor);

        // Both conditions are tested, so the CurrentProject accesses below can assume a project
        // exists.
        if (!projectManager.HasProject || projectManager.CurrentProject == null)
        {
            throw new InvalidOperationException("Сначала создайте или откройте проект.");
        }

        // Catalog entries registered with isImplemented false, such as Moments, stop here with
        // NotSupportedException. The double-click handler shows that exception's message.
        if (!descriptor.IsImplemented)
        {
            throw new NotSupportedException("Блок «" + descriptor.DisplayName + "» пока добавлен только в каталог.\nИсполнитель этого блока ещё не реализован.");
        }

        if (!descriptor.AllowMultiple)
        {
            // Existing blocks are compared to the new one by type, ignoring case. Adding a second
            // ImageSource, whose allowMultiple is false, throws here.
            var alreadyExists = projectManager.CurrentProject.Blocks.Any(block => string.Equals(block.BlockType, descriptor.BlockType, StringComparison.OrdinalIgnoreCase));
            if (alreadyExists)
            {
                throw new InvalidOperationException("Блок «" + descriptor.DisplayName + "» уже добавлен в проект.");
            }
        }

        // A SecondImageSource can only be added once a block with the Main slot exists. Main is
        // then at index 0, so Second's insert index 1 comes right after it.
        if (descriptor.SourceSlot == SourceImageSlot.Second && !ContainsSource(SourceImageSlot.Main))
        {
            throw new InvalidOperationException("Сначала добавьте блок основного изображения.");
        }
    }

    /// <summary>
    /// Проверяет, есть ли в pipeline блок источника нужного слота.
    /// </summary>
    private bool ContainsSource(SourceImageSlot sourceSlot)
    {
        // None is not a real slot, so asking for it always returns false.
        if (sourceSlot == SourceImageSlot.None)
        {
            return false;
        }

        if (projectManager.CurrentProject == null)
        {
            return false;
        }

        // Each project block is mapped to its catalog entry. Blocks whose type is not in the
        // catalog never count as sources.
        return projectManager.CurrentProject.Blocks.Any(block =>
        {
            var descriptor = FindDescriptor(block.BlockType);

            return descriptor != null && descriptor.SourceSlot == sourceSlot;
        });
    }

    /// <summary>
    /// Заполняет TreeView каталогом блоков.
    /// </summary>
    public void FillTreeView()
    {
        // BeginUpdate stops the tree from repainting while nodes are rebuilt. The finally block
        // ensures EndUpdate runs even if building a node throws.
        treeViewBlocks.BeginUpdate();

        try
        {
            treeViewBlocks.Nodes.Clear();

            // Groups are created in BlockCategory order and sorted by display name inside each
            // group, which matches the order of availableBlocks.
            var groups = availableBlocks
            .OrderBy(block => block.Category)
            .ThenBy(block => block.DisplayName)
            .GroupBy(block => block.Category);

            foreach (var group in groups)
            {
                // A category node carries the BlockCategory value in Tag. The double-click handler
                // tests for that type to tell category nodes from block nodes.
                var categoryNode = new TreeNode
                {
                    Text = BlockCategoryNames.GetName(group.Key),
                    Name = group.Key.ToString(),
                    Tag = group.Key
                };

                foreach (var descriptor in group)
                {
                    // A block node carries its descriptor in Tag, which AddSelectedBlock and the
                    // double-click handler read back. The description becomes its tooltip.
                    var blockNode = new TreeNode
                    {
                        Text = descriptor.ToString(),
                        Name = descriptor.BlockType,
                        Tag = descriptor,
                        ToolTipText = descriptor.Description
                    };

                    // Blocks that are not implemented stay in the tree but are drawn in DimGray,
                    // so they can be seen but cannot be added.
                    if (!descriptor.IsImplemented)
                    {
                        blockNode.ForeColor = Color.DimGray;
                    }

                    categoryNode.Nodes.Add(blockNode);
                }

                treeViewBlocks.Nodes.Add(categoryNode);
            }

            // All groups start expanded, so every block is visible without opening categories.
            treeViewBlocks.ExpandAll();
        }
        finally
        {
            treeViewBlocks.EndUpdate();
        }
    }

    /// <summary>
    /// Добавляет блок, выбранный в TreeView, в текущий проект.
    /// </summary>
    public ProjectBlock? AddSelectedBlock()
    {
        // A selected category node, or no selection at all, gives a null descriptor. The method
        // then returns null without adding anything.
        var descriptor = treeViewBlocks.SelectedNode?.Tag as BlockDescriptor;

        if (descriptor == null)
        {
            return null;
        }

        // Exceptions from validation or from adding are not caught here. They reach the caller.
        return AddBlock(descriptor);
    }

    /// <summary>
    /// Добавляет переданный блок в проект и создаёт визуальный элемент pipeline.
    /// </summary>
    public ProjectBlock? AddBlock(BlockDescriptor descriptor)
    {
        // Validation runs outside the try block: at this point nothing has been changed, so a
        // rejected descriptor needs no rollback.
        ValidateBlockCanBeAdded(descriptor);

        ProjectBlock? projectBlock = null;

        try
        {
            var insertIndex = GetBlockInsertIndex(descriptor);

            // The project entry is created first. Everything after this call is undone by the
            // catch block if it throws.
            projectBlock = projectManager.AddBlock(
                descriptor.BlockType,
                descriptor.DisplayName,
                insertIndex);

            // Parameters are stored before the control exists and before SelectBlock, so the
            // properties object built during selection already sees the defaults.
            AddDefaultParameters(projectBlock);
            AddVisualBlock(projectBlock);
            ArrangePipelineBlocks();
            // Selecting the new block raises BlockSelected before BlockAdded, because the
            // selection happens first.
            SelectBlock(projectBlock.Id);

            // BlockAdded is raised inside the try block, so an exception thrown by one of its
            // handlers also removes the new block again.
            BlockAdded?.Invoke(this, new ProjectBlockEventArgs(projectBlock));

            return projectBlock;
        }
        catch
        {
            // A null projectBlock means ProjectManager.AddBlock itself threw. In that case nothing
            // was stored here, and nothing is undone.
            if (projectBlock != null)
            {
                projectManager.RemoveBlock(projectBlock.Id);

                // The control may not exist if the failure happened before AddVisualBlock, so it
                // is looked up by Id rather than assumed.
                var control = panelPipeline
                    .Controls
                    .OfType<PipelineBlockControl>()
                    .FirstOrDefault(item => item.ProjectBlock.Id == projectBlock.Id);

                if (control != null)
                {
                    panelPipeline.Controls.Remove(control);
                    control.Dispose();

                    // A selection of the removed control is cleared with it.
                    if (selectedControl == control)
                    {
                        selectedControl = null;

                        if (propertyGridBlock != null)
                        {
                            propertyGridBlock.SelectedObject = null;
                        }
                    }
                }
            }

            // The original exception is rethrown after the rollback, so callers still see the
            // failure.
            throw;
        }
    }

    /// <summary>
    /// Перезагружает pipeline-панель по данным текущего проекта.
    /// </summary>
    public void ReloadPipeline()
    {
        // The existing controls are always removed and disposed first. This also clears the
        // selection and the property panel.
        ClearPipelineControls();

        if (projectManager.CurrentProject == null)
        {
            if (propertyGridBlock != null)
            {
                propertyGridBlock.SelectedObject = null;
            }

            return;
        }

        // Controls are created in Order sequence. ArrangePipelineBlocks then positions them by the
        // same Order values.
        foreach (var block in projectManager.CurrentProject.Blocks.OrderBy(block => block.Order))
        {
            AddVisualBlock(block);
        }

        // The selection is not restored after a reload, so selectedControl stays null until the
        // user picks a block.
        ArrangePipelineBlocks();
    }

    /// <summary>
    /// Выбирает блок в pipeline-панели по идентификатору проектного блока.
    /// </summary>
    public void SelectBlock(Guid blockId)
    {
        // The control is matched by the block Id it holds. If no control has that Id, the call
        // does nothing.
        var control = panelPipeline
            .Controls
            .OfType<PipelineBlockControl>()
            .FirstOrDefault(item => item.ProjectBlock.Id == blockId);

        if (control == null)
        {
            return;
        }

        SelectVisualControl(control);
    }

    /// <summary>
    /// Удаляет выбранный блок из проекта и pipeline-панели.
    /// </summary>
    public bool RemoveSelectedBlock()
    {
        // Without a selection there is nothing to delete, and the method reports false.
        if (selectedControl == null)
        {
            return false;
        }

        var blockId = selectedControl.ProjectBlock.Id;
        // If ProjectManager refuses the removal, the control stays on the panel and the selection
        // is kept.
        var removed = projectManager.RemoveBlock(blockId);

        if (!removed)
        {
            return false;
        }

        // The control is taken off the panel and disposed only after the project has accepted the
        // removal, so the view never shows fewer blocks than the project holds.
        panelPipeline.Controls.Remove(selectedControl);
        selectedControl.Dispose();
        selectedControl = null;

        if (propertyGridBlock != null)
        {
            propertyGridBlock.SelectedObject = null;
        }

        // The remaining controls get their Order values refreshed before layout, so the gap left
        // by the removed block closes.
        RefreshVisualBlockOrder();
        ArrangePipelineBlocks();
        return true;
    }

    /// <summary>
    /// Перемещает выбранный блок выше по списку.
    /// </summary>
    public bool MoveSelectedBlockUp()
    {
        // The block to move is always the selected one. The panel's handlers select the sender
        // before calling this method.
        if (selectedControl == null)
        {
            return false;
        }

        var block = selectedControl.ProjectBlock;

        // CanMoveBlock applies the catalog rules and shows any message. ProjectManager's own
        // refusal, checked next, returns false without a message.
        if (!CanMoveBlock(block, -1))
        {
            return false;
        }

        var blockId = block.Id;
        var moved = projectManager.MoveBlockUp(blockId);

        if (!moved)
        {
            return false;
        }

        // The order of steps matters: the Order values are refreshed first, because
        // ArrangePipelineBlocks sorts by them. Reselecting afterwards rebuilds the property panel
        // and raises BlockSelected again.
        RefreshVisualBlockOrder();
        ArrangePipelineBlocks();
        SelectBlock(blockId);
        return true;
    }

    /// <summary>
    /// Перемещает выбранный блок ниже по списку.
    /// </summary>
    public bool MoveSelectedBlockDown()
    {
        if (selectedControl == null)
        {
            return false;
        }

        var block = selectedControl.ProjectBlock;

        // The same rules as moving up, with direction +1, so the last block and any move onto an
        // image source are refused.
        if (!CanMoveBlock(block, 1))
        {
            return false;
        }

        var blockId = block.Id;
        var moved = projectManager.MoveBlockDown(blockId);

        if (!moved)
        {
            return false;
        }

        // The same refresh, layout and reselect sequence as MoveSelectedBlockUp.
        RefreshVisualBlockOrder();
        ArrangePipelineBlocks();
        SelectBlock(blockId);
        return true;
    }

    /// <summary>
    /// Задаёт проектному блоку стандартные параметры.
    /// </summary>
    private void AddDefaultParameters(ProjectBlock block)
    {
        // Any block with a file button gets an empty ImageRelativePath first. SelectSourceImage's
        // call to AddBlockImage later stores the chosen image for the block.
        var descriptor = FindDescriptor(block.BlockType);

        if (descriptor?.HasFileSelection == true)
        {
            projectManager.SetBlockParameter(block.Id, "ImageRelativePath", string.Empty);
        }

        // The switch matches the type key exactly and is case-sensitive, while FindDescriptor
        // ignores case. A type stored in other letter case skips these defaults.
        switch (block.BlockType)
        {
            // Each case stores parameters one by one through SetBlockParameter. The C# type of
            // each literal (int, double, float, bool, string or enum) is the value type that gets
            // stored.
            case "ColorChannel":
                projectManager.SetBlockParameter(block.Id, "ColorSpace", ColorSpaceMode.BGR);
                projectManager.SetBlockParameter(block.Id, "Channel", 0);
                break;

            case "Blur":
                projectManager.SetBlockParameter(block.Id, "BlurType", BlurTypeMode.Gaussian);
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 5);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 5);
                projectManager.SetBlockParameter(block.Id, "SigmaX", 0.0);
                break;

            case "SimpleThreshold":
                // SimpleThreshold stores ThresholdValue and MaxValue as int literals, while
                // AdaptiveThreshold below stores MaxValue as the double 255.0.
                projectManager.SetBlockParameter(block.Id, "ThresholdValue", 128);
                projectManager.SetBlockParameter(block.Id, "MaxValue", 255);
                projectManager.SetBlockParameter(block.Id, "ThresholdType", SimpleThresholdType.Binary);
                break;

            case "Morphology":
                projectManager.SetBlockParameter(block.Id, "Operation", MorphologyOperationMode.Open);
                projectManager.SetBlockParameter(block.Id, "KernelShape", MorphologyKernelShape.Rectangle);
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 3);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 3);
                projectManager.SetBlockParameter(block.Id, "Iterations", 1);
                break;

            case "FindContours":
                // FindContours stores its modes as plain strings rather than enum values.
                projectManager.SetBlockParameter(block.Id, "RetrievalMode", "External");
                projectManager.SetBlockParameter(block.Id, "ApproximationMode", "Simple");
                break;

            case "ContourFilter":
                projectManager.SetBlockParameter(block.Id, "MinimumArea", 100.0);
                projectManager.SetBlockParameter(block.Id, "MaximumArea", 1000000.0);
                projectManager.SetBlockParameter(block.Id, "MinimumWidth", 5);
                projectManager.SetBlockParameter(block.Id, "MaximumWidth", 100000);
                projectManager.SetBlockParameter(block.Id, "MinimumHeight", 5);
                projectManager.SetBlockParameter(block.Id, "MaximumHeight", 100000);
                projectManager.SetBlockParameter(block.Id, "MinimumPerimeter", 0.0);
                projectManager.SetBlockParameter(block.Id, "MaximumPerimeter", 1000000.0);
                break;

            case "ApproxPolyDP":
                projectManager.SetBlockParameter(block.Id, "EpsilonMode", ApproxPolyDPEpsilonMode.PerimeterPercent);
                projectManager.SetBlockParameter(block.Id, "Epsilon", 1.0);
                projectManager.SetBlockParameter(block.Id, "Closed", true);
                break;

            case "Canny":
                projectManager.SetBlockParameter(block.Id, "Threshold1", 50.0);
                projectManager.SetBlockParameter(block.Id, "Threshold2", 150.0);
                projectManager.SetBlockParameter(block.Id, "ApertureSize", 3);
                projectManager.SetBlockParameter(block.Id, "L2Gradient", false);
                break;

            case "AdaptiveThreshold":
                projectManager.SetBlockParameter(block.Id, "Method", AdaptiveThresholdMethodMode.Gaussian);
                projectManager.SetBlockParameter(block.Id, "ThresholdType", AdaptiveThresholdTypeMode.Binary);
                projectManager.SetBlockParameter(block.Id, "MaxValue", 255.0);
                projectManager.SetBlockParameter(block.Id, "BlockSize", 11);
                projectManager.SetBlockParameter(block.Id, "C", 2.0);
                break;

            case "EqualizeHist":
                projectManager.SetBlockParameter(block.Id, "ConvertToGray", true);
                break;

            case "CLAHE":
                projectManager.SetBlockParameter(block.Id, "ClipLimit", 2.0);
                projectManager.SetBlockParameter(block.Id, "TileGridWidth", 8);
                projectManager.SetBlockParameter(block.Id, "TileGridHeight", 8);
                break;

            case "BrightnessContrast":
                projectManager.SetBlockParameter(block.Id, "Contrast", 1.0);
                projectManager.SetBlockParameter(block.Id, "Brightness", 0.0);
                break;

            case "GammaCorrection":
                projectManager.SetBlockParameter(block.Id, "Gamma", 1.0);
                break;

            case "Normalize":
                projectManager.SetBlockParameter(block.Id, "Mode", NormalizeMode.MinMax);
                projectManager.SetBlockParameter(block.Id, "Alpha", 0.0);
                projectManager.SetBlockParameter(block.Id, "Beta", 255.0);
                break;

            // Types whose case is empty, or that have no case at all, start with no parameters
            // apart from the file path given above.
            case "Invert":
                break;

            case "Resize":
                projectManager.SetBlockParameter(block.Id, "Mode", ResizeMode.ScalePercent);
                projectManager.SetBlockParameter(block.Id, "Width", 640);
                projectManager.SetBlockParameter(block.Id, "Height", 480);
                projectManager.SetBlockParameter(block.Id, "ScalePercent", 100.0);
                projectManager.SetBlockParameter(block.Id, "KeepAspectRatio", true);
                projectManager.SetBlockParameter(block.Id, "Interpolation", ResizeInterpolation.Area);
                break;

            case "Crop":
                projectManager.SetBlockParameter(block.Id, "X", 0);
                projectManager.SetBlockParameter(block.Id, "Y", 0);
                projectManager.SetBlockParameter(block.Id, "Width", 640);
                projectManager.SetBlockParameter(block.Id, "Height", 480);
                projectManager.SetBlockParameter(block.Id, "ClampToImage", true);
                break;

            case "Flip":
                projectManager.SetBlockParameter(block.Id, "Mode", ImageFlipMode.Horizontal);
                break;

            case "Rotate":
                projectManager.SetBlockParameter(block.Id, "Angle", 0.0);
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                projectManager.SetBlockParameter(block.Id, "ExpandCanvas", true);
                projectManager.SetBlockParameter(block.Id, "Interpolation", ResizeInterpolation.Linear);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Constant);
                projectManager.SetBlockParameter(block.Id, "BorderValue", 0.0);
                break;

            case "Translate":
                projectManager.SetBlockParameter(block.Id, "ShiftX", 0);
                projectManager.SetBlockParameter(block.Id, "ShiftY", 0);
                projectManager.SetBlockParameter(block.Id, "ExpandCanvas", false);
                projectManager.SetBlockParameter(block.Id, "Interpolation", ResizeInterpolation.Linear);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Constant);
                projectManager.SetBlockParameter(block.Id, "BorderValue", 0.0);
                break;

            case "AddBorder":
                projectManager.SetBlockParameter(block.Id, "Top", 50);
                projectManager.SetBlockParameter(block.Id, "Bottom", 50);
                projectManager.SetBlockParameter(block.Id, "Left", 50);
                projectManager.SetBlockParameter(block.Id, "Right", 50);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Constant);
                projectManager.SetBlockParameter(block.Id, "BorderValue", 0.0);
                break;

            case "MedianBlur":
                projectManager.SetBlockParameter(block.Id, "KernelSize", 5);
                break;

            case "GaussianBlur":
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 5);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 5);
                projectManager.SetBlockParameter(block.Id, "SigmaX", 0.0);
                projectManager.SetBlockParameter(block.Id, "SigmaY", 0.0);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "BilateralFilter":
                projectManager.SetBlockParameter(block.Id, "Diameter", 9);
                projectManager.SetBlockParameter(block.Id, "SigmaColor", 75.0);
                projectManager.SetBlockParameter(block.Id, "SigmaSpace", 75.0);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "Sobel":
                projectManager.SetBlockParameter(block.Id, "Direction", SobelDirection.Both);
                projectManager.SetBlockParameter(block.Id, "KernelSize", 3);
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                projectManager.SetBlockParameter(block.Id, "Delta", 0.0);
                projectManager.SetBlockParameter(block.Id, "ConvertToGray", true);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "Scharr":
                projectManager.SetBlockParameter(block.Id, "Direction", SobelDirection.Both);
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                projectManager.SetBlockParameter(block.Id, "Delta", 0.0);
                projectManager.SetBlockParameter(block.Id, "ConvertToGray", true);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "Laplacian":
                projectManager.SetBlockParameter(block.Id, "KernelSize", 3);
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                projectManager.SetBlockParameter(block.Id, "Delta", 0.0);
                projectManager.SetBlockParameter(block.Id, "ConvertToGray", true);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "PyrDown":
                projectManager.SetBlockParameter(block.Id, "Levels", 1);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "PyrUp":
                projectManager.SetBlockParameter(block.Id, "Levels", 1);
                projectManager.SetBlockParameter(block.Id, "BorderMode", RotateBorderMode.Reflect101);
                break;

            case "PyrMeanShiftFiltering":
                projectManager.SetBlockParameter(block.Id, "SpatialRadius", 10.0);
                projectManager.SetBlockParameter(block.Id, "ColorRadius", 20.0);
                projectManager.SetBlockParameter(block.Id, "MaxLevel", 1);
                projectManager.SetBlockParameter(block.Id, "MaxIterations", 5);
                projectManager.SetBlockParameter(block.Id, "Epsilon", 1.0);
                break;

            case "DrawContours":
                projectManager.SetBlockParameter(block.Id, "Blue", 0);
                projectManager.SetBlockParameter(block.Id, "Green", 255);
                projectManager.SetBlockParameter(block.Id, "Red", 0);
                projectManager.SetBlockParameter(block.Id, "Thickness", 2);
                break;

            case "ContourArea":
                projectManager.SetBlockParameter(block.Id, "Oriented", false);
                break;

            case "ArcLength":
                projectManager.SetBlockParameter(block.Id, "Closed", true);
                break;

            // Contour measurement blocks with empty cases get no parameters of their own.
            case "BoundingRect":
                break;

            case "MinAreaRect":
                break;

            case "AbsDiff":
                break;

            case "CvtColor":
                projectManager.SetBlockParameter(block.Id, "ConversionMode", ColorConversionMode.BgrToGray);
                break;

            case "ExtractChannel":
                projectManager.SetBlockParameter(block.Id, "ChannelIndex", 0);
                break;

            case "ApplyColorMap":
                projectManager.SetBlockParameter(block.Id, "ColorMap", ColorMapMode.Jet);
                break;

            case "ConvertScaleAbs":
                projectManager.SetBlockParameter(block.Id, "Alpha", 1.0);
                projectManager.SetBlockParameter(block.Id, "Beta", 0.0);
                break;

            case "BoxFilter":
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 3);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 3);
                projectManager.SetBlockParameter(block.Id, "Normalize", true);
                // BoxFilter uses BoxFilterBorderMode, while the other filters in this switch store
                // RotateBorderMode values under BorderMode.
                projectManager.SetBlockParameter(block.Id, "BorderMode", BoxFilterBorderMode.Default);
                break;

            case "InRange":
                // InRange stores four lower and four upper bounds, each as a double.
                projectManager.SetBlockParameter(block.Id, "Lower0", 0.0);
                projectManager.SetBlockParameter(block.Id, "Lower1", 0.0);
                projectManager.SetBlockParameter(block.Id, "Lower2", 0.0);
                projectManager.SetBlockParameter(block.Id, "Lower3", 0.0);
                projectManager.SetBlockParameter(block.Id, "Upper0", 255.0);
                projectManager.SetBlockParameter(block.Id, "Upper1", 255.0);
                projectManager.SetBlockParameter(block.Id, "Upper2", 255.0);
                projectManager.SetBlockParameter(block.Id, "Upper3", 255.0);
                break;

            case "Erode":
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 3);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 3);
                projectManager.SetBlockParameter(block.Id, "Iterations", 1);
                projectManager.SetBlockParameter(block.Id, "KernelShape", MorphologyKernelShape.Rectangle);
                break;

            case "Dilate":
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 3);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 3);
                projectManager.SetBlockParameter(block.Id, "Iterations", 1);
                projectManager.SetBlockParameter(block.Id, "KernelShape", MorphologyKernelShape.Rectangle);
                break;

            case "Thinning":
                projectManager.SetBlockParameter(block.Id, "Algorithm", ThinningAlgorithmMode.ZhangSuen);
                break;

            case "BitwiseNot":
                break;

            case "AddScalar":
                projectManager.SetBlockParameter(block.Id, "Value", 0.0);
                break;

            case "SubtractScalar":
                projectManager.SetBlockParameter(block.Id, "Value", 0.0);
                break;

            case "MultiplyScalar":
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                break;

            case "DivideScalar":
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                break;

            case "Pow":
                projectManager.SetBlockParameter(block.Id, "Power", 1.0);
                break;

            case "Sqrt":
                break;

            case "Abs":
                break;

            case "BitwiseAnd":
                break;

            case "BitwiseOr":
                break;

            case "BitwiseXor":
                break;

            case "AddWeighted":
                break;

            case "Add":
                break;

            case "Subtract":
                break;

            case "Multiply":
                break;

            case "Divide":
                break;

            case "MorphologyOpen":
                projectManager.SetBlockParameter(
                    block.Id,
                    "Operation",
                    MorphologyOperationMode.Open);
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 3);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 3);
                projectManager.SetBlockParameter(block.Id, "Iterations", 1);
                projectManager.SetBlockParameter(block.Id,"KernelShape",MorphologyKernelShape.Rectangle);
                break;

            case "MorphologyClose":
                projectManager.SetBlockParameter(
                    block.Id,
                    "Operation",
                    MorphologyOperationMode.Close);
                projectManager.SetBlockParameter(block.Id,"KernelWidth",3);
                projectManager.SetBlockParameter(block.Id,"KernelHeight",3);
                projectManager.SetBlockParameter(block.Id,"Iterations",1);
                projectManager.SetBlockParameter(block.Id,"KernelShape",MorphologyKernelShape.Rectangle);
                break;

            case "MorphologyGradient":
                projectManager.SetBlockParameter(
                    block.Id,
                    "Operation",
                    MorphologyOperationMode.Gradient);
                projectManager.SetBlockParameter(block.Id, "KernelWidth", 3);
                projectManager.SetBlockParameter(block.Id, "KernelHeight", 3);
                projectManager.SetBlockParameter(block.Id, "Iterations", 1);
                projectManager.SetBlockParameter(block.Id,"KernelShape",MorphologyKernelShape.Rectangle);
                break;

            case "ChannelSelector":
                projectManager.SetBlockParameter(
                    block.Id,
                    "FirstChannel",
                    ChannelSelectionMode.Original);
                projectManager.SetBlockParameter(
                    block.Id,
                    "SecondChannel",
                    ChannelSelectionMode.Original);
                break;

            case "SplitChannels":
                break;

            case "MergeChannels":
                break;

            case "SwapChannels":
                projectManager.SetBlockParameter(block.Id,"SwapChannel0",false);
                projectManager.SetBlockParameter(block.Id,"SwapChannel1",false);
                projectManager.SetBlockParameter(block.Id,"SwapChannel2",false);
                break;

            case "Demosaicing":
                projectManager.SetBlockParameter(block.Id,"Pattern",DemosaicingPattern.RGGB);
                projectManager.SetBlockParameter(block.Id,"Algorithm",DemosaicingAlgorithm.EdgeAware);
                break;

            case "ImageSave":
                // A relative file name, which ImageSaveExecutor resolves against the project folder.
                projectManager.SetBlockParameter(block.Id,"FilePath","result.png");
                projectManager.SetBlockParameter(block.Id,"JpegQuality",95);
                break;

            case "MixChannels":
                projectManager.SetBlockParameter(block.Id, "Channel0", 2);
                projectManager.SetBlockParameter(block.Id, "Channel1", 1);
                projectManager.SetBlockParameter(block.Id, "Channel2", 0);
                break;

            case "Lut":
                projectManager.SetBlockParameter(
                    block.Id,
                    "Mode",
                    LutMode.Identity);
                projectManager.SetBlockParameter(
                    block.Id,
                    "Gamma",
                    1.0);
                projectManager.SetBlockParameter(
                    block.Id,
                    "Threshold",
                    128);
                break;

            case "Transpose":
                break;

            case "CopyMakeBorder":
                projectManager.SetBlockParameter(block.Id, "Top", 10);
                projectManager.SetBlockParameter(block.Id, "Bottom", 10);
                projectManager.SetBlockParameter(block.Id, "Left", 10);
                projectManager.SetBlockParameter(block.Id, "Right", 10);
                projectManager.SetBlockParameter(block.Id, "BorderType", BorderTypeMode.Constant);
                projectManager.SetBlockParameter(block.Id, "Value", 0);
                break;

            case "GetRectSubPix":
                projectManager.SetBlockParameter(block.Id, "CenterX", 100.0);
                projectManager.SetBlockParameter(block.Id, "CenterY", 100.0);
                projectManager.SetBlockParameter(block.Id, "Width", 100);
                projectManager.SetBlockParameter(block.Id, "Height", 100);
                break;

            case "Filter2D":
                projectManager.SetBlockParameter(block.Id, "Kernel", Filter2DKernel.Identity);
                break;

            case "SepFilter2D":
                projectManager.SetBlockParameter(block.Id, "Kernel", SepFilterKernel.Identity);
                break;

            case "FastNlMeansDenoisingColored":
                // The f suffix makes H and HColor float values, unlike the double literals used
                // elsewhere in this switch.
                projectManager.SetBlockParameter(block.Id, "H", 10.0f);
                projectManager.SetBlockParameter(block.Id, "HColor", 10.0f);
                projectManager.SetBlockParameter(block.Id, "TemplateWindowSize", 7);
                projectManager.SetBlockParameter(block.Id, "SearchWindowSize", 21);
                break;

            case "Magnitude":
                projectManager.SetBlockParameter(block.Id, "Direction", MagnitudeDirection.Both);
                projectManager.SetBlockParameter(block.Id, "KernelSize", 3);
                projectManager.SetBlockParameter(block.Id, "UseBlur", true);
                projectManager.SetBlockParameter(block.Id, "BlurSize", 3);
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                break;

            case "Phase":
                projectManager.SetBlockParameter(block.Id, "KernelSize", 3);
                projectManager.SetBlockParameter(block.Id, "UseBlur", true);
                projectManager.SetBlockParameter(block.Id, "BlurSize", 3);
                projectManager.SetBlockParameter(block.Id, "Scale", 1.0);
                projectManager.SetBlockParameter(block.Id, "AngleInDegrees", true);
                break;

            case "CompareScalar":
                projectManager.SetBlockParameter(block.Id, "Operation", CompareOperation.Greater);
                projectManager.SetBlockParameter(block.Id, "Value", 128.0);
                break;

            case "MinEnclosingCircle":
                break;

            case "ConvexHull":
                projectManager.SetBlockParameter(block.Id, "ContourIndex", -1);
                projectManager.SetBlockParameter(block.Id, "MinArea", 0.0);
                break;

            case "FitEllipse":
                projectManager.SetBlockParameter(block.Id, "ContourIndex", -1);
                projectManager.SetBlockParameter(block.Id, "MinPointCount", 5);
                break;

            case "FindTransformECC":
                // These two cases store OpenCvSharp enum values directly, rather than the
                // application's own mode enums.
                projectManager.SetBlockParameter(block.Id, "MotionType", OpenCvSharp.MotionTypes.Affine);
                projectManager.SetBlockParameter(block.Id, "Iterations", 500);
                projectManager.SetBlockParameter(block.Id, "Epsilon", 1e-6);
                projectManager.SetBlockParameter(block.Id, "ShowResult", true);
                break;

            case "AlignImage":
                projectManager.SetBlockParameter(block.Id, "Interpolation", OpenCvSharp.InterpolationFlags.Linear);
                break;
        }
    }

    /// <summary>
    /// Создаёт визуальный элемент pipeline и добавляет его на панель.
    /// </summary>
    private void AddVisualBlock(ProjectBlock projectBlock)
    {
        // The control keeps the ProjectBlock it is given. Its Id is what every later lookup on the
        // panel uses.
        var control = new PipelineBlockControl(projectBlock);
        var descriptor = FindDescriptor(projectBlock.BlockType);

        // The file button is shown only for descriptors that have HasFileSelection set. An unknown
        // block type hides it.
        control.SetFileSelectionVisible(descriptor?.HasFileSelection == true);

        // The same six handlers are detached in ClearPipelineControls before the control is
        // disposed.
        control.BlockSelected += PipelineBlockControl_BlockSelected;
        control.FileSelectionRequested += PipelineBlockControl_FileSelectionRequested;
        control.MoveUpRequested += PipelineBlockControl_MoveUpRequested;
        control.MoveDownRequested += PipelineBlockControl_MoveDownRequested;
        control.DeleteRequested += PipelineBlockControl_DeleteRequested;
        control.PreviewRequested += PipelineBlockControl_PreviewRequested;

        panelPipeline.Controls.Add(control);
    }

    /// <summary>
    /// Pipeline-панель запросила выбор изображения для блока ImageSource или SecondImageSource.
    /// </summary>
    private void PipelineBlockControl_FileSelectionRequested(object? sender, EventArgs e)
    {
        // Only PipelineBlockControl senders are handled. Any other sender is ignored.
        if (sender is not PipelineBlockControl control)
        {
            return;
        }

        try
        {
            // Errors from lookup, from the dialog or from AddBlockImage are shown as a message box
            // instead of propagating out of the event handler.
            SelectSourceImage(control.ProjectBlock);
        }
        catch (Exception exc)
        {
            MessageBox.Show(
                exc.Message,
                "Ошибка выбора изображения",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Открывает диалог выбора изображения, сохраняет его в папку проекта и записывает относительный путь в параметр блока.
    /// </summary>
    private void SelectSourceImage(ProjectBlock projectBlock)
    {
        ArgumentNullException.ThrowIfNull(projectBlock);

        // The descriptor decides both whether picking a file is allowed and which slot name the
        // saved image gets.
        var descriptor = FindDescriptor(projectBlock.BlockType);

        if (descriptor == null)
        {
            throw new InvalidOperationException("Не найдено описание блока «" + projectBlock.BlockType + "».");
        }

        // Both conditions are required: a block needs a file button and a real source slot.
        if (!descriptor.HasFileSelection || descriptor.SourceSlot == SourceImageSlot.None)
        {
            throw new InvalidOperationException("Для данного блока выбор изображения не предусмотрен.");
        }

        // The using declaration disposes the dialog when the method returns. The first filter
        // entry lists all the common image extensions at once.
        using var dialog = new OpenFileDialog
        {
            Title = descriptor.SourceSlot switch
            {
                SourceImageSlot.Main => "Выберите основное изображение",
                SourceImageSlot.Second => "Выберите второе изображение",
                _ => "Выберите изображение"
            },
            Filter = "Изображения|*.png;*.jpg;*.jpeg;*.bmp;*.tif;*.tiff|" +
                     "PNG (*.png)|*.png|" +
                     "JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg|" +
                     "Bitmap (*.bmp)|*.bmp|" +
                     "TIFF (*.tif;*.tiff)|*.tif;*.tiff|" +
                     "Все файлы (*.*)|*.*",
            CheckFileExists = true,
            CheckPathExists = true,
            Multiselect = false,
            RestoreDirectory = true
        };

        // Cancelling leaves the project unchanged and shows no message.
        if (dialog.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        // The Main slot saves under main_source and the Second slot under second_source. The
        // fallback, the block Id in N format, is 32 hex digits with no hyphens.
        var slotName = descriptor.SourceSlot switch
        {
            SourceImageSlot.Main => "main_source",
            SourceImageSlot.Second => "second_source",
            _ => projectBlock.Id.ToString("N")
        };

        // AddBlockImage returns the path the image was saved under, and that path is shown to the
        // user below.
        var savedPath = projectManager.AddBlockImage(
            projectBlock.Id,
            dialog.FileName,
            slotName);

        // The control is selected again so the property panel is rebuilt from the block's updated
        // parameters.
        var control = panelPipeline
            .Controls
            .OfType<PipelineBlockControl>()
            .FirstOrDefault(control => control.ProjectBlock.Id == projectBlock.Id);

        if (control != null)
        {
            SelectVisualControl(control);
        }

        MessageBox.Show(
            "Изображение сохранено:\n" + savedPath,
            "Изображение источника",
            MessageBoxButtons.OK,
            MessageBoxIcon.Information);
    }

    /// <summary>
    /// Pipeline-панель запросила перемещение блока выше.
    /// </summary>
    private void PipelineBlockControl_MoveUpRequested(object? sender, EventArgs e)
    {
        if (sender is not PipelineBlockControl control)
        {
            return;
        }

        // The sender is selected first because MoveSelectedBlockUp acts on selectedControl, not on
        // the sender.
        SelectVisualControl(control);
        MoveSelectedBlockUp();
    }

    /// <summary>
    /// Pipeline-панель запросила перемещение блока ниже.
    /// </summary>
    private void PipelineBlockControl_MoveDownRequested(object? sender, EventArgs e)
    {
        if (sender is not PipelineBlockControl control)
        {
            return;
        }

        // The same select-then-act pattern as the move-up handler.
        SelectVisualControl(control);
        MoveSelectedBlockDown();
    }

    /// <summary>
    /// Pipeline-панель запросила удаление блока.
    /// </summary>
    private void PipelineBlockControl_DeleteRequested(object? sender, EventArgs e)
    {
        if (sender is not PipelineBlockControl control)
        {
            return;
        }

        // The block is selected before the question is asked, so the user sees which block the
        // confirmation refers to.
        SelectVisualControl(control);

        // Button2, which is No, is the default, so pressing Enter keeps the block.
        var result = MessageBox.Show(
            "Удалить блок «" + control.ProjectBlock.Name + "»?",
            "Удаление блока",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button2);

        if (result != DialogResult.Yes)
        {
            return;
        }

        // RemoveSelectedBlock removes the control that was just selected, that is, the sender.
        RemoveSelectedBlock();
    }

    /// <summary>
    /// Pipeline-панель запросила предварительный просмотр блока.
    /// </summary>
    private void PipelineBlockControl_PreviewRequested(object? sender, EventArgs e)
    {
        if (sender is not PipelineBlockControl control)
        {
            return;
        }

        // Selection happens before PreviewRequested, so subscribers have already received
        // BlockSelected for the same block.
        SelectVisualControl(control);
        PreviewRequested?.Invoke(
            this,
            new ProjectBlockEventArgs(control.ProjectBlock));
    }

    /// <summary>
    /// Располагает визуальные блоки вертикально по порядку из проекта.
    /// </summary>
    private void ArrangePipelineBlocks()
    {
        // The controls are sorted by their own ProjectBlock.Order, which RefreshVisualBlockOrder
        // keeps in line with the project.
        var controls = panelPipeline
            .Controls
            .OfType<PipelineBlockControl>()
            .OrderBy(control => control.ProjectBlock.Order)
            .ToList();

        // Example: a client width of 500 with a 17-pixel scrollbar gives 500 - 24 - 17 = 459. Any
        // result below 360 is raised to 360.
        var blockWidth = Math.Max(
            360,
            panelPipeline.ClientSize.Width - BlockLeft * 2 - SystemInformation.VerticalScrollBarWidth);

        // Rows are placed at y = 12, 94, 176 and so on, each 82 pixels below the previous one.
        var y = BlockTop;

        for (var index = 0; index < controls.Count; index++)
        {
            var control = controls[index];

            control.Location = new Point(BlockLeft, y);
            control.Width = blockWidth;
            control.Height = BlockHeight;
            // UpdateView runs after the size is set, so the control redraws at its final width.
            control.UpdateView();

            var descriptor = FindDescriptor(control.ProjectBlock.BlockType);

            // Unknown types count as movable, since only an explicit CanMove == false disables the
            // buttons.
            var moveButtonsDisabled = descriptor?.CanMove == false;

            if (moveButtonsDisabled)
            {
                control.SetMoveButtonsEnabled(false, false);
            }
            else
            {
                var canMoveUp = false;
                // Every block except the last gets an enabled down button. Whether the move is
                // then allowed is checked again by CanMoveBlock.
                var canMoveDown = index < controls.Count - 1;

                // The first block never moves up. Any other block can move up unless the block
                // above it is marked as an image source.
                if (index > 0)
                {
                    var previousControl = controls[index - 1];

                    var previousDescriptor = FindDescriptor(previousControl.ProjectBlock.BlockType);

                    // A previous block whose type is unknown leaves the up button enabled, because
                    // only an explicit IsImageSource true disables it.
                    canMoveUp = previousDescriptor?.IsImageSource != true;
                }

                control.SetMoveButtonsEnabled(canMoveUp, canMoveDown);
            }

            // After three blocks y is 12 + 3 * 82 = 258.
            y += BlockHeight + BlockSpacing;
        }

        // The extra BlockTop adds a bottom margin. For three blocks the scrollable height is 270
        // pixels, and the width of 0 means no horizontal scrolling is forced.
        panelPipeline.AutoScrollMinSize = new Size(
            0,
            y + BlockTop);
    }

    /// <summary>
    /// Обновляет абсолютные Order у визуальных блоков после перемещения объекта в проекте.
    /// </summary>
    private void RefreshVisualBlockOrder()
    {
        // With no project there is nothing to copy from, and the controls keep their old Order
        // values.
        if (projectManager.CurrentProject == null)
        {
            return;
        }

        foreach (var control in panelPipeline.Controls.OfType<PipelineBlockControl>())
        {
            // Blocks the project no longer holds are skipped. Every other control gets its Order
            // value from the project's copy of the block.
            var block = projectManager.GetBlock(control.ProjectBlock.Id);

            if (block != null)
            {
                control.ProjectBlock.Order = block.Order;
                control.UpdateView();
            }
        }
    }

    /// <summary>
    /// Выделяет визуальный блок и обновляет PropertyGrid.
    /// </summary>
    private void SelectVisualControl(PipelineBlockControl control)
    {
        // The previous control is unhighlighted first, so at most one control appears selected.
        if (selectedControl != null)
        {
            selectedControl.SetSelected(false);
        }

        selectedControl = control;
        selectedControl.SetSelected(true);

        if (propertyGridBlock != null)
        {
            // A fresh properties object is built on each selection, so the panel reflects the
            // block's current parameters.
            propertyGridBlock.SelectedObject =
                BlockPropertiesFactory.Create(
                    projectManager,
                    selectedControl.ProjectBlock);
            propertyGridBlock.Refresh();
        }

        // This event fires on every selection, including reselection after moves, additions and
        // image changes.
        BlockSelected?.Invoke(
            this,
            new ProjectBlockEventArgs(selectedControl.ProjectBlock));
    }

    /// <summary>
    /// Очищает визуальные блоки, чтобы заново построить pipeline.
    /// </summary>
    private void ClearPipelineControls()
    {
        // The controls are copied into an array first, because removing items from Controls while
        // enumerating it would change the collection being enumerated.
        var controls = panelPipeline
            .Controls
            .OfType<PipelineBlockControl>()
            .ToArray();

        foreach (var control in controls)
        {
            control.BlockSelected -= PipelineBlockControl_BlockSelected;
            control.FileSelectionRequested -= PipelineBlockControl_FileSelectionRequested;
            control.MoveUpRequested -= PipelineBlockControl_MoveUpRequested;
            control.MoveDownRequested -= PipelineBlockControl_MoveDownRequested;
            control.DeleteRequested -= PipelineBlockControl_DeleteRequested;
            control.PreviewRequested -= PipelineBlockControl_PreviewRequested;

            // Each control is removed and then disposed. The handlers are detached first so a
            // disposed control no longer calls back into this controller.
            panelPipeline.Controls.Remove(control);
            control.Dispose();
        }

        // The selection reference is dropped because its control has just been disposed.
        selectedControl = null;

        if (propertyGridBlock != null)
        {
            propertyGridBlock.SelectedObject = null;
        }
    }

    /// <summary>
    /// Настраивает элементы управления.
    /// </summary>
    private void ConfigureControls()
    {
        // With HideSelection false the selected node stays highlighted after focus moves to the
        // pipeline panel.
        treeViewBlocks.HideSelection = false;
        treeViewBlocks.FullRowSelect = true;
        treeViewBlocks.ShowLines = true;
        treeViewBlocks.ShowPlusMinus = true;
        treeViewBlocks.ShowRootLines = true;
        // This enables the tooltips whose text FillTreeView sets from each descriptor's
        // description.
        treeViewBlocks.ShowNodeToolTips = true;

        // AutoScroll works together with the AutoScrollMinSize set in ArrangePipelineBlocks to
        // scroll long pipelines.
        panelPipeline.AutoScroll = true;
        panelPipeline.BackColor = Color.WhiteSmoke;
        panelPipeline.BorderStyle = BorderStyle.FixedSingle;
    }

    /// <summary>
    /// По двойному щелчку добавляет блок из каталога.
    /// Ошибка не должна закрывать приложение, поэтому показываем MessageBox.
    /// </summary>
    private void TreeViewBlocks_NodeMouseDoubleClick(object? sender, TreeNodeMouseClickEventArgs e)
    {
        // Every failure is turned into a message box, so an invalid add never escapes the UI
        // event.
        try
        {
            // A category node is recognised by its BlockCategory tag. Double-clicking it expands
            // or collapses the node without adding anything.
            if (e.Node.Tag is BlockCategory)
            {
                e.Node.Toggle();
                return;
            }

            if (e.Node.Tag is not BlockDescriptor descriptor)
            {
                return;
            }

            // The clicked node is made the selected node, so AddSelectedBlock would also find this
            // descriptor.
            treeViewBlocks.SelectedNode = e.Node;
            // Validation exceptions, such as adding a second ImageSource or a block that is not
            // implemented, reach the catch block below.
            AddBlock(descriptor);
        }
        catch (Exception exc)
        {
            MessageBox.Show(
                exc.Message,
                "Ошибка добавления блока",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Выбор визуального блока в pipeline.
    /// </summary>
    private void PipelineBlockControl_BlockSelected(object? sender, EventArgs e)
    {
        if (sender is PipelineBlockControl control)
        {
            // The control itself asked for selection. The property panel and the BlockSelected
            // event follow from SelectVisualControl.
            SelectVisualControl(control);
        }
    }

    private void ProjectManager_ProjectChanged(object? sender, EventArgs e)
    {
    }

    /// <summary>
    /// The block width follows the panel's client width, so every resize reruns the whole layout.
    /// </summary>
    private void PanelPipeline_Resize(object? sender, EventArgs e)
    {
        ArrangePipelineBlocks();
    }

    /// <summary>
    /// Освобождает подписки контроллера.
    /// </summary>
    public void Dispose()
    {
        // A second call returns here and does nothing.
        if (disposed)
        {
            return;
        }

        disposed = true;

        // These three detachments match the subscriptions made in the constructor. The tree, the
        // panel and the ProjectManager themselves are not disposed here.
        treeViewBlocks.NodeMouseDoubleClick -= TreeViewBlocks_NodeMouseDoubleClick;
        panelPipeline.Resize -= PanelPipeline_Resize;
        projectManager.ProjectChanged -= ProjectManager_ProjectChanged;

        // The pipeline controls are detached, removed and disposed, and the property panel is
        // cleared.
        ClearPipelineControls();
    }
}
