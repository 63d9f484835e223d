using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace OpenCVStudio_v0;

public sealed partial class BlockLibraryController : IDisposable
{
    #region events
    /// <summary>
    /// Событие добавления новой вкладки.
    /// </summary>
    public event EventHandler<ProjectBlockEventArgs>? BlockAdded;

    /// <summary>
    /// Событие выбора существующей вкладки.
    /// Используется, когда блок связан с ресурсом, например SourceImage.
    /// </summary>
    public event EventHandler<ProjectBlockEventArgs>? BlockSelected;

    /// <summary>
    /// Возможная быстрая команда "открыть вкладку / предпросмотр блока".
    /// </summary>
    public event EventHandler<ProjectBlockEventArgs>? PreviewRequested;
    #endregion

    /// <summary>
    /// Читающий список блоков, доступных в библиотеке.
    /// </summary>
    public IReadOnlyList<BlockDescriptor> AvailableBlocks => blocks;

    /// <summary>
    /// Заполняет TreeView блоками, группируя их по категориям.
    /// </summary>
    public void FillTreeView()
    {
        // Rebuilds the tree from scratch, so repeated calls do not duplicate nodes.
        blocksTreeView.Nodes.Clear();

        // Groups are ordered by enum value, not by title, so the order in the tree follows
        // BlockCategory.
        var grouped = blocks
            .GroupBy(x => x.Category)
            .OrderBy(x => x.Key);

        foreach (var group in grouped)
        {
            var groupNode = new TreeNode(BlockCategoryNames.GetName(group.Key));

            foreach (var block in group.OrderBy(x => x.DisplayName))
            {
                var node = new TreeNode(block.DisplayName)
                {
                    Tag = block,
                    ToolTipText = block.Description
                };

                // Нереализованные блоки пока отображаются заблокированными.
                if (!block.IsImplemented)
                    node.ForeColor = SystemColors.GrayText;

                groupNode.Nodes.Add(node);
            }

            blocksTreeView.Nodes.Add(groupNode);
        }
    }

    #region Добавление блоков
    /// <summary>
    /// Добавляет выбранный в TreeView блок в текущий Pipeline.
    /// </summary>
    public ProjectBlock? AddSelectedBlock()
    {
        var node = blocksTreeView.SelectedNode;

        // Group nodes carry no descriptor, so selecting a category returns null and adds nothing.
        if (node?.Tag is not BlockDescriptor descriptor)
            return null;

        return AddBlock(descriptor);
    }

    /// <summary>
    /// Вставляет новый блок после выбранного.
    /// По умолчанию блок получает текущее изображение.
    /// После добавления страница сразу выбирается и параметры обновляются.
    /// </summary>
    public ProjectBlock? AddBlock(BlockDescriptor descriptor)
    {
        // The new block goes directly after the selection; with nothing selected it is appended at
        // the end.
        var insertIndex = blocksListView.SelectedItems.Count > 0
            ? blocksListView.SelectedIndices[0] + 1
            : blocksListView.Items.Count;

        var projectBlock = projectManager.AddBlock(descriptor.BlockType, insertIndex);
        ReloadPipeline();

        // The new item is found by Guid after the reload, because the reload replaces every
        // ListViewItem.
        var item = blocksListView.Items
            .Cast<ListViewItem>()
            .FirstOrDefault(x => projectBlock.Guid.Equals(((ProjectBlock)x.Tag!).Guid));

        if (item is not null)
        {
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }

        UpdatePropertyGrid();
        UpdateMoveButtons();

        // The event is raised only after the list and grid show the new block.
        BlockAdded?.Invoke(this, new ProjectBlockEventArgs { Block = projectBlock });

        return projectBlock;
    }

    /// <summary>
    /// Перезагружает ListView из ProjectInformation.
    /// </summary>
    public void ReloadPipeline()
    {
        // BeginUpdate/EndUpdate stop the list redrawing once per added item.
        blocksListView.BeginUpdate();
        blocksListView.Items.Clear();

        foreach (var projectBlock in projectManager.ProjectInformation.Blocks)
        {
            var item = new ListViewItem(projectBlock.Name)
            {
                Tag = projectBlock
            };

            blocksListView.Items.Add(item);
        }

        blocksListView.EndUpdate();
    }
    #endregion

    #region управление порядком
    /// <summary>
    /// Выбирает блок по идентификатору.
    /// </summary>
    public void SelectBlock(Guid blockId)
    {
        foreach (ListViewItem item in blocksListView.Items)
        {
            if (item.Tag is ProjectBlock projectBlock &&
                projectBlock.Guid.Equals(blockId))
            {
                // The previous selection is cleared first, so exactly one item remains selected.
                blocksListView.BeginUpdate();
                blocksListView.SelectedItems.Clear();

                item.Selected = true;
                item.Focused = true;
                item.EnsureVisible();

                blocksListView.EndUpdate();
                break;
            }
        }
    }

    /// <summary>
    /// Удаляет выбранный блок.
    /// </summary>
    public bool RemoveSelectedBlock()
    {
        if (blocksListView.SelectedItems.Count == 0)
            return false;

        var item = blocksListView.SelectedItems[0];

        // List index and project index are assumed to match; this holds only because
        // ReloadPipeline builds the list in project order.
        projectManager.RemoveBlock(item.Index);
        ReloadPipeline();

        return true;
    }

    /// <summary>
    /// Перемещает выбранный блок вверх.
    /// </summary>
    public bool MoveSelectedBlockUp()
    {
        if (blocksListView.SelectedItems.Count == 0)
            return false;

        var item = blocksListView.SelectedItems[0];
        var index = item.Index;

        // The first block cannot move up.
        if (index <= 0)
            return false;

        // The reload after the swap drops the selection, so it is set again on the moved item's
        // new index.
        projectManager.Swap(index - 1, index);
        ReloadPipeline();

        blocksListView.Items[index - 1].Selected = true;

        UpdatePropertyGrid();
        UpdateMoveButtons();

        return true;
    }

    /// <summary>
    /// Перемещает выбранный блок вниз.
    /// </summary>
    public bool MoveSelectedBlockDown()
    {
        if (blocksListView.SelectedItems.Count == 0)
            return false;

        var item = blocksListView.SelectedItems[0];
        var index = item.Index;

        // The last block cannot move down.
        if (index < 0 ||
            index >= blocksListView.Items.Count - 1)
        {
            return false;
        }

        projectManager.Swap(index, index + 1);
        ReloadPipeline();

        blocksListView.Items[index + 1].Selected = true;

        UpdatePropertyGrid();
        UpdateMoveButtons();

        return true;
    }
    #endregion

    /// <summary>
    /// Releases only the buttons; the tree and list views are not disposed here.
    /// </summary>
    public void Dispose()
    {
        addBlockButton?.Dispose();
        removeBlockButton?.Dispose();
        upButton?.Dispose();
        downButton?.Dispose();
    }

    /// <summary>
    /// Описание блоков вкладки. Если блока нет в библиотеке, её нельзя будет добавить.
    /// </summary>
    private List<BlockDescriptor> blocks =
    [
        new BlockDescriptor
        {
            // Registry of the blocks the library can add. A type missing from this list cannot be
            // added from the tree.
            BlockType = BlockTypes.SourceImage,
            DisplayName = "SourceImage",
            Description = "Источник данных. Загружает выбранный файл в очередь и передаёт текущее изображение в конвейер.",
            Category = BlockCategory.Source,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.DropResizeToFit,
            DisplayName = "DropResizeToFit",
            Description = @"При перетягивании выбранного изображения:
a) Есть только изображение - оно масштабируется до выбранного размера
b) Есть маска изображения - изображения масштабируется до выбранного размера, а маска до выбранного размера изображения.",
            Category = BlockCategory.Geometry,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.OutputGrid,
            DisplayName = "OutputGrid",
            Description = @"Объединяет изображения в одно выходное представление.

Если нет изображения на одном из участков - оставляет пустым.
Если есть изображение на участке, но нет изображение на другом - масштабирует их в один размер.
Если изображений больше допустимого - перезаписывает существующие.",
            Category = BlockCategory.Grid,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = false
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.MaskImage,
            DisplayName = "MaskImage",
            Description = "Подгружает выбранное изображение маски для совместного использования.",
            Category = BlockCategory.Source,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true,
            HasFileSelection = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.SourceImage2,
            DisplayName = "SourceImage2",
            Description = "Второй источник данных. Загружает выбранный файл в очередь и передаёт текущее изображение в конвейер, не оказывая влияния на маску.",
            Category = BlockCategory.Source,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.SaveImage,
            DisplayName = "SaveImage",
            Description = "Сохраняет текущее изображение в файл. При наличии второго выхода входное изображение будет передано в неизменённом виде.",
            Category = BlockCategory.Output,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.Abs,
            DisplayName = "Abs",
            Description = "Вычисляет модуль значений входного изображения и сохраняет его в 8-битном формате.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AbsDiff,
            DisplayName = "AbsDiff",
            Description = "Вычисляет абсолютную разность между текущим изображением и вторым входным изображением для одного канала или каждого канала.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.Add,
            DisplayName = "Add",
            Description = "Поэлементно складывает изображение текущего конвейера и изображение второго входа. Если какие-либо пиксели переполняются, происходит заполнение 255.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AddScalar,
            DisplayName = "AddScalar",
            Description = "Добавляет указанное числовое значение к каждому пикселю текущего изображения и результат возвращает в текущий конвейер.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AddWeighted,
            DisplayName = "AddWeighted",
            Description = "Вычисляет взвешенную сумму текущего изображения и изображения второго входа. Пикселем входных изображений являются одинаковые участки.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseAnd,
            DisplayName = "BitwiseAnd",
            Description = "Вычисляет побитовое И между входным изображением и вторым входным изображением. Области отсутствуют; используются все 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseNot,
            DisplayName = "BitwiseNot",
            Description = "Вычисляет побитовое отрицание текущего изображения для всех 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseOr,
            DisplayName = "BitwiseOr",
            Description = "Вычисляет побитовое ИЛИ между текущим изображением и вторым входным изображением. Области отсутствуют; используются все 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseXor,
            DisplayName = "BitwiseXor",
            Description = "Вычисляет побитовое исключающее ИЛИ между текущим изображением и вторым входным изображением. Области отсутствуют; используются все 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.Blur,
            DisplayName = "Blur",
            Description = "Применяет одно из четырёх размытий к текущему изображению: простое, Gaussian, Median или Bilateral. Тип и параметры выбираются в свойствах блока.",
            Category = BlockCategory.Filtering,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AdaptiveThreshold,
            DisplayName = "AdaptiveThreshold",
            Description = "Выполняет адаптивную бинаризацию текущего изображения с выбором метода и типа порога, размера локальной области и поправки C.",
            Category = BlockCategory.Thresholding,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AddBorder,
            DisplayName = "AddBorder",
            Description = "Добавляет поля вокруг текущего изображения. Размер верхнего, нижнего, левого и правого полей задаётся отдельно; способ заполнения доступен в основных настройках.",
            Category = BlockCategory.Geometry,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AlignImage,
            DisplayName = "AlignImage",
            Description = "Перемещает пиксели изображения согласно .oning карте смещений. Подходит для сфер - сложение не будет странным",
            Category = BlockCategory.Geometry,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true,
            HasFileSelection = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.ApplyColorMap,
            DisplayName = "ApplyColorMap",
            Description = "Применяет выбранную цветовую карту к текущему изображению. Входное изображение при необходимости преобразуется в градации серого; результатом является цветовое BGR-изображение.",
            Category = BlockCategory.ColorMaps,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.ApproxPolyDP,
            DisplayName = "ApproxPolyDP",
            Description = "Аппроксимирует последовательности контуров многоугольниками в соответствии с настроенными параметрами и заменяет найденные контуры результатом аппроксимации.",
            Category = BlockCategory.Contours,
            InputType = BlockDataType.Contours,
            OutputType = BlockDataType.Contours,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.ArcLength,
            DisplayName = "ArcLength",
            Description = "Для каждого входного контура вычисляет длину дуги или периметр с настроенным параметром замкнутости контура. Результат сохраняется в ArcLengths и выводится в окно Log.",
            Category = BlockCategory.Contours,
            InputType = BlockDataType.Contours,
            OutputType = BlockDataType.Passthrough,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BilateralFilter,
            DisplayName = "BilateralFilter",
            Description = "Применяет билатеральный фильтр к текущему изображению. Позволяет настроить диаметр области, Sigma Color, Sigma Space и обработку границ. Поддерживаются изображения 1 и 3 каналов.",
            Category = BlockCategory.Filtering,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BoundingRect,
            DisplayName = "BoundingRect",
            Description = "Для каждого входного контура вычисляет обычный описанный прямоугольник, параллельный осям изображения. Контуры не изменяются; результат сохраняется в BoundingRects и выводится в окно Log.",
            Category = BlockCategory.Contours,
            InputType = BlockDataType.Contours,
            OutputType = BlockDataType.Passthrough,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BoxFilter,
            DisplayName = "BoxFilter",
            Description = "Применяет прямоугольный фильтр к текущему изображению. Для каждого пикселя вычисляется сумма или среднее всех пикселей внутри прямоугольной области, настраиваемой через KernelWidth, KernelHeight и Normalize. Поддерживаются все режимы BorderMode: Default, Replicate, Reflect, Reflect101, Wrap и Constant.",
            Category = BlockCategory.Filtering,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        }
    ];
}
