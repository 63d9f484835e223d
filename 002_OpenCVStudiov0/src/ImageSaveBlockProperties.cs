/*
 * Edit model for the output path of an image-save block. The path is read from the project once,
 * defaulting to result.png, cached in a field and written back by the setter. The Editor attribute
 * attaches FilePathEditor as the UITypeEditor used to edit the value in the grid. Name, type and
 * position are read live from the block.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Параметры блока сохранения изображения.
/// </summary>
public sealed class ImageSaveBlockProperties
{
    private readonly ProjectManager projectManager;
    private readonly ProjectBlock projectBlock;

    private string filePath;

    /// <summary>
    /// Создаёт интерфейс параметров блока ImageSave.
    /// </summary>
    public ImageSaveBlockProperties(
        ProjectManager projectManager,
        ProjectBlock projectBlock)
    {
        this.projectManager = projectManager ??
                              throw new ArgumentNullException(nameof(projectManager));

        this.projectBlock = projectBlock ??
                            throw new ArgumentNullException(nameof(projectBlock));

        filePath = projectManager.GetBlockParameter(
            projectBlock.Id,
            "FilePath",
            "result.png");
    }

    /// <summary>
    /// Путь сохранения изображения.
    /// </summary>
    [Category("Сохранение")]
    [DisplayName("Файл")]
    [Description("Путь и имя файла для сохранения изображения.")]
    [Editor(typeof(FilePathEditor), typeof(UITypeEditor))]
    public string FilePath
    {
        get => filePath;

        set
        {
            // Null, empty or whitespace input is ignored without an error, so the previous path
            // stays both in the field and in the project.
            if (string.IsNullOrWhiteSpace(value))
                return;

            filePath = value;

            projectManager.SetBlockParameter(
                projectBlock.Id,
                "FilePath",
                value);
        }
    }

    [Category("Блок")]
    [DisplayName("Название")]
    [ReadOnly(true)]
    public string BlockName => projectBlock.Name;

    [Category("Блок")]
    [DisplayName("Тип")]
    [ReadOnly(true)]
    public string BlockType => projectBlock.BlockType;

    [Category("Блок")]
    [DisplayName("Позиция")]
    [ReadOnly(true)]
    public int Position => projectBlock.Order + 1;
}
