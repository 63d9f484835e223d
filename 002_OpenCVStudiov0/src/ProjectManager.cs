/*
 * Holds the single open project in memory and mediates how the UI and block classes read and
 * change it. Create, open and close replace CurrentProject and CurrentProjectXmlPath. Each
 * mutating call edits the block list or a block's text parameters, sets IsModified and raises
 * ProjectChanged, while SaveProject writes the XML and clears the flag. Block order lives both in
 * list position and in each block's Order field, and NormalizeBlockOrder and ReindexBlocks keep
 * the two equal. Image files are copied into the project's Images folder and referenced by paths
 * relative to the project folder.
 */
using System.Globalization;
using System.Xml.Serialization;

namespace OpenCVStudio_v0;

public sealed partial class ProjectManager
{
    private const string ProjectFileName = "project.xml";
    private const string ImagesFolderName = "Images";
    private const string ResultsFolderName = "Results";
    private const string BlocksFolderName = "Blocks";
    private const string SettingsFolderName = "Settings";

    /// <summary>
    /// Raised after content changes and also after save, open and close, so listeners should
    /// re-read all state.
    /// </summary>
    public event EventHandler? ProjectChanged;
    /// <summary>
    /// Raised only when IsModified actually flips, through SetModified.
    /// </summary>
    public event EventHandler? ModifiedChanged;

    public OpenCvStudioProject? CurrentProject { get; private set; }

    public string? CurrentProjectXmlPath { get; private set; }

    /// <summary>
    /// Derived from the XML path, so it is null whenever no project has been created or opened.
    /// </summary>
    public string? CurrentProjectDirectory
    {
        get
        {
            if (string.IsNullOrWhiteSpace(CurrentProjectXmlPath))
                return null;

            return Path.GetDirectoryName(CurrentProjectXmlPath);
        }
    }

    public bool HasProject => CurrentProject is not null;

    public bool IsModified { get; private set; }

    public void CreateNewProject(string parentDirectory, string projectName)
    {
        if (string.IsNullOrWhiteSpace(parentDirectory))
            throw new ArgumentException("Не указана папка хранения проекта.", nameof(parentDirectory));

        if (string.IsNullOrWhiteSpace(projectName))
            throw new ArgumentException("Не указано имя проекта.", nameof(projectName));

        // Invalid file-name characters become underscores, then leading and trailing dots and
        // spaces are trimmed; a name made only of dots or spaces ends up empty and is rejected
        // below.
        string safeProjectName = MakeSafeFileName(projectName);

        if (string.IsNullOrWhiteSpace(safeProjectName))
        {
            throw new ArgumentException(
                "Имя проекта содержит недопустимые символы.",
                nameof(projectName));
        }

        string projectDirectory = Path.Combine(parentDirectory, safeProjectName);

        // Refusing an existing folder keeps a new project from mixing with another project's
        // files.
        if (Directory.Exists(projectDirectory))
        {
            throw new IOException(
                "Папка проекта уже существует:\n" + projectDirectory);
        }

        Directory.CreateDirectory(projectDirectory);
        Directory.CreateDirectory(Path.Combine(projectDirectory, ImagesFolderName));
        Directory.CreateDirectory(Path.Combine(projectDirectory, ResultsFolderName));
        Directory.CreateDirectory(Path.Combine(projectDirectory, BlocksFolderName));
        Directory.CreateDirectory(Path.Combine(projectDirectory, SettingsFolderName));

        CurrentProjectXmlPath = Path.Combine(projectDirectory, ProjectFileName);

        // The display name keeps the user's trimmed text, while ProjectDirectoryName holds the
        // sanitized folder name.
        CurrentProject = new OpenCvStudioProject
        {
            FormatVersion = 1,
            ProjectName = projectName.Trim(),
            ProjectDirectoryName = safeProjectName,
            CreatedAt = DateTime.Now,
            UpdatedAt = DateTime.Now,
            InputImageRelativePath = string.Empty,
            Blocks = []
        };

        // Marking the project modified before SaveProject clears the flag means listeners see a
        // modified-then-saved sequence during creation.
        SetModified(true);
        OnProjectChanged();

        SaveProject();
    }

    public void OpenProject(string projectXmlPath)
    {
        if (string.IsNullOrWhiteSpace(projectXmlPath))
            throw new ArgumentException("Не указан путь к XML проекта.", nameof(projectXmlPath));

        if (!File.Exists(projectXmlPath))
            throw new FileNotFoundException("Файл проекта не найден.", projectXmlPath);

        XmlSerializer serializer = new(typeof(OpenCvStudioProject));

        using FileStream stream = new(
            projectXmlPath,
            FileMode.Open,
            FileAccess.Read,
            FileShare.Read);

        object? deserializedObject = serializer.Deserialize(stream);

        if (deserializedObject is not OpenCvStudioProject openedProject)
            throw new InvalidDataException("Не удалось прочитать проект.");

        // Guards against null lists coming from the XML, so later code can use Blocks and
        // Parameters without null checks.
        openedProject.Blocks ??= [];

        foreach (ProjectBlock block in openedProject.Blocks)
        {
            block.Parameters ??= [];
        }

        CurrentProject = openedProject;
        // Stored as a full path, so CurrentProjectDirectory and relative image paths resolve
        // independently of the working directory.
        CurrentProjectXmlPath = Path.GetFullPath(projectXmlPath);

        // Sorts by the stored Order attribute and renumbers the blocks 0..n-1, keeping ties in
        // file order; e.g. orders 5, 2, 2 become 0, 1, 2.
        NormalizeBlockOrder();

        // Opening counts as unmodified even if normalization renumbered the blocks.
        SetModified(false);
        OnProjectChanged();
    }

    public void SaveProject()
    {
        EnsureProjectIsOpen();

        if (string.IsNullOrWhiteSpace(CurrentProjectXmlPath))
            throw new InvalidOperationException("Не задан путь сохранения проекта.");

        string? projectDirectory = Path.GetDirectoryName(CurrentProjectXmlPath);

        if (string.IsNullOrWhiteSpace(projectDirectory))
            throw new InvalidOperationException("Не удалось определить папку проекта.");

        // Recreates the standard subfolders in case they were removed after creation;
        // CreateDirectory does nothing for folders that already exist.
        Directory.CreateDirectory(projectDirectory);
        Directory.CreateDirectory(Path.Combine(projectDirectory, ImagesFolderName));
        Directory.CreateDirectory(Path.Combine(projectDirectory, ResultsFolderName));
        Directory.CreateDirectory(Path.Combine(projectDirectory, BlocksFolderName));
        Directory.CreateDirectory(Path.Combine(projectDirectory, SettingsFolderName));

        NormalizeBlockOrder();

        CurrentProject!.UpdatedAt = DateTime.Now;

        XmlSerializer serializer = new(typeof(OpenCvStudioProject));

        // Writing to a side file and then moving it over project.xml means a failure during
        // serialization leaves the previous project file intact.
        string temporaryPath = CurrentProjectXmlPath + ".tmp";

        using (FileStream stream = new(
            temporaryPath,
            FileMode.Create,
            FileAccess.Write,
            FileShare.None))
        {
            serializer.Serialize(stream, CurrentProject);
        }

        File.Move(temporaryPath, CurrentProjectXmlPath, overwrite: true);

        SetModified(false);
        OnProjectChanged();
    }

    public string AddInputImage(string sourceImagePath)
    {
        EnsureProjectIsOpen();

        if (string.IsNullOrWhiteSpace(sourceImagePath))
            throw new ArgumentException("Не указан путь к изображению.", nameof(sourceImagePath));

        if (!File.Exists(sourceImagePath))
            throw new FileNotFoundException("Изображение не найдено.", sourceImagePath);

        // The extension is compared in lower case, so "Photo.JPG" is accepted and stored as
        // input.jpg.
        string extension = Path.GetExtension(sourceImagePath).ToLowerInvariant();

        string[] supportedExtensions =
        {
        ".png",
        ".jpg",
        ".jpeg",
        ".bmp",
        ".tif",
        ".tiff"
    };

        if (!supportedExtensions.Contains(extension))
        {
            throw new NotSupportedException(
                $"Формат изображения {extension} пока не поддерживается.");
        }

        string projectDirectory = CurrentProjectDirectory
            ?? throw new InvalidOperationException("Не определена папка проекта.");

        string imagesDirectory = Path.Combine(projectDirectory, ImagesFolderName);

        Directory.CreateDirectory(imagesDirectory);

        // The input always gets a fixed name, so a new image with the same extension overwrites
        // the old file, while one with a different extension leaves the earlier file in place.
        string destinationFileName = "input" + extension;
        string destinationPath = Path.Combine(imagesDirectory, destinationFileName);

        string sourceFullPath = Path.GetFullPath(sourceImagePath);
        string destinationFullPath = Path.GetFullPath(destinationPath);

        // Copying a file onto itself would fail, so choosing the already stored file again skips
        // the copy; the comparison ignores case.
        if (!string.Equals(
            sourceFullPath,
            destinationFullPath,
            StringComparison.OrdinalIgnoreCase))
        {
            File.Copy(sourceFullPath, destinationFullPath, overwrite: true);
        }

        // Stored relative to the project folder, e.g. Images\input.png on Windows, so the whole
        // folder can be moved.
        CurrentProject!.InputImageRelativePath =
            Path.Combine(ImagesFolderName, destinationFileName);

        SetModified(true);
        OnProjectChanged();

        return destinationFullPath;
    }

    /// <summary>
    /// Copies one block's image into Images under destinationBaseName plus the source extension,
    /// records its relative path in the block's ImageRelativePath parameter, and removes the
    /// block's previous image when that is a different file inside Images.
    /// </summary>
    public string AddBlockImage(
     Guid blockId,
     string sourceImagePath,
     string destinationBaseName)
    {
        EnsureProjectIsOpen();

        if (string.IsNullOrWhiteSpace(sourceImagePath))
        {
            throw new ArgumentException(
                "Не указан путь к изображению.",
                nameof(sourceImagePath));
        }

        if (!File.Exists(sourceImagePath))
        {
            throw new FileNotFoundException(
                "Выбранное изображение не найдено.",
                sourceImagePath);
        }

        if (string.IsNullOrWhiteSpace(destinationBaseName))
        {
            throw new ArgumentException(
                "Не указано имя файла изображения.",
                nameof(destinationBaseName));
        }

        ProjectBlock block = GetBlock(blockId)
            ?? throw new KeyNotFoundException(
                $"Блок {blockId} не найден.");

        string extension = Path.GetExtension(sourceImagePath).ToLowerInvariant();

        string[] supportedExtensions =
        {
        ".png",
        ".jpg",
        ".jpeg",
        ".bmp",
        ".tif",
        ".tiff"
    };

        if (!supportedExtensions.Contains(extension))
        {
            throw new NotSupportedException(
                $"Формат изображения {extension} пока не поддерживается.");
        }

        string projectDirectory = CurrentProjectDirectory
            ?? throw new InvalidOperationException("Не определена папка проекта.");

        string imagesDirectory = Path.Combine(projectDirectory, ImagesFolderName);

        Directory.CreateDirectory(imagesDirectory);

        string destinationFileName = destinationBaseName + extension;
        string destinationPath = Path.Combine(imagesDirectory, destinationFileName);

        // The old path is read before SetBlockParameter overwrites it, so the previous file can
        // still be found and removed after the copy.
        string oldImageRelativePath = GetBlockParameter(
            block,
            "ImageRelativePath");

        string? oldImagePath = null;

        if (!string.IsNullOrWhiteSpace(oldImageRelativePath))
        {
            oldImagePath = Path.GetFullPath(
                Path.Combine(projectDirectory, oldImageRelativePath));
        }

        string sourceFullPath = Path.GetFullPath(sourceImagePath);
        string destinationFullPath = Path.GetFullPath(destinationPath);

        if (!string.Equals(
            sourceFullPath,
            destinationFullPath,
            StringComparison.OrdinalIgnoreCase))
        {
            File.Copy(
                sourceFullPath,
                destinationFullPath,
                overwrite: true);
        }

        // The old file is deleted only after the new copy succeeds, only when it is a different
        // file, and only when it resolves inside Images, so a stored path pointing elsewhere does
        // not lead to a delete outside that folder.
        if (!string.IsNullOrWhiteSpace(oldImagePath)
            && !string.Equals(
                oldImagePath,
                destinationFullPath,
                StringComparison.OrdinalIgnoreCase)
            && File.Exists(oldImagePath)
            && IsFileInsideDirectory(
                oldImagePath,
                imagesDirectory))
        {
            File.Delete(oldImagePath);
        }

        // e.g. project C:\P and destination C:\P\Images\mask.png give Images\mask.png.
        string relativeImagePath = Path.GetRelativePath(
            projectDirectory,
            destinationFullPath);

        // SetBlockParameter also marks the project modified and raises ProjectChanged, so no
        // separate notification is needed here.
        SetBlockParameter(
            block.Id,
            "ImageRelativePath",
            relativeImagePath);

        return destinationFullPath;
    }

    /// <summary>
    /// Works on a block instance and returns the raw text, or empty when the parameter is absent;
    /// name matching ignores case, as in the generic overload.
    /// </summary>
    private static string GetBlockParameter(
        ProjectBlock block,
        string parameterName)
    {
        if (block.Parameters is null)
            return string.Empty;

        BlockParameter? parameter = block.Parameters.FirstOrDefault(
            item => string.Equals(
                item.Name,
                parameterName,
                StringComparison.OrdinalIgnoreCase));

        return parameter?.Value ?? string.Empty;
    }

    /// <summary>
    /// Appending a trailing separator keeps a sibling such as Images2 from matching the prefix
    /// Images.
    /// </summary>
    private static bool IsFileInsideDirectory(
        string filePath,
        string directoryPath)
    {
        string fullFilePath = Path.GetFullPath(filePath);

        string fullDirectoryPath = Path.GetFullPath(directoryPath)
            .TrimEnd(
                Path.DirectorySeparatorChar,
                Path.AltDirectorySeparatorChar)
            + Path.DirectorySeparatorChar;

        return fullFilePath.StartsWith(
            fullDirectoryPath,
            StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns null rather than throwing when there is no project, no input image set, or no
    /// project directory.
    /// </summary>
    public string? GetInputImageFullPath()
    {
        if (CurrentProject is null
            || string.IsNullOrWhiteSpace(CurrentProject.InputImageRelativePath))
        {
            return null;
        }

        string? projectDirectory = CurrentProjectDirectory;

        if (string.IsNullOrWhiteSpace(projectDirectory))
            return null;

        return Path.GetFullPath(
            Path.Combine(
                projectDirectory,
                CurrentProject.InputImageRelativePath));
    }

    /// <summary>
    /// Resolves the stored relative path and throws InvalidDataException when it lands outside the
    /// project folder, e.g. ..\other.png; a missing parameter yields null.
    /// </summary>
    public string? GetBlockImageFullPath(Guid blockId)
    {
        if (CurrentProject is null)
            return null;

        ProjectBlock? block = GetBlock(blockId);

        if (block is null)
            return null;

        // Uses the generic overload with T as string, which returns the raw text.
        string relativeImagePath = GetBlockParameter(
            blockId,
            "ImageRelativePath",
            string.Empty);

        if (string.IsNullOrWhiteSpace(relativeImagePath))
            return null;

        string? projectDirectory = CurrentProjectDirectory;

        if (string.IsNullOrWhiteSpace(projectDirectory))
            return null;

        string imagePath = Path.GetFullPath(
            Path.Combine(projectDirectory, relativeImagePath));

        string fullProjectDirectory = Path.GetFullPath(projectDirectory)
            .TrimEnd(
                Path.DirectorySeparatorChar,
                Path.AltDirectorySeparatorChar)
            + Path.DirectorySeparatorChar;

        if (!imagePath.StartsWith(
            fullProjectDirectory,
            StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidDataException(
                "Путь к изображению выходит за пределы папки проекта.");
        }

        return imagePath;
    }

    /// <summary>
    /// insertIndex is clamped to 0..Count, so -3 inserts at the front and 99 appends; null also
    /// appends. An empty blockName falls back to the trimmed type.
    /// </summary>
    public ProjectBlock AddBlock(
        string blockType,
        string blockName,
        int? insertIndex = null)
    {
        EnsureProjectIsOpen();

        if (string.IsNullOrWhiteSpace(blockType))
        {
            throw new ArgumentException(
                "Не указан тип блока.",
                nameof(blockType));
        }

        // Normalizing first makes list positions match Order, so insertIndex refers to the
        // position the user sees.
        NormalizeBlockOrder();

        ProjectBlock newBlock = new()
        {
            Id = Guid.NewGuid(),
            BlockType = blockType.Trim(),
            Name = string.IsNullOrWhiteSpace(blockName)
                ? blockType.Trim()
                : blockName.Trim(),
            IsEnabled = true,
            Order = 0,
            Parameters = []
        };

        if (insertIndex.HasValue)
        {
            int index = Math.Clamp(
                insertIndex.Value,
                0,
                CurrentProject!.Blocks.Count);

            CurrentProject.Blocks.Insert(index, newBlock);
        }
        else
        {
            CurrentProject!.Blocks.Add(newBlock);
        }

        // Renumbers every block so the inserted one and those after it get consecutive orders.
        ReindexBlocks();

        SetModified(true);
        OnProjectChanged();

        return newBlock;
    }

    /// <summary>
    /// Makes Order equal to list position without sorting.
    /// </summary>
    private void ReindexBlocks()
    {
        if (CurrentProject is null)
            return;

        for (int index = 0; index < CurrentProject.Blocks.Count; index++)
        {
            CurrentProject.Blocks[index].Order = index;
        }
    }

    /// <summary>
    /// Returns false without raising any event when the id is not found.
    /// </summary>
    public bool RemoveBlock(Guid blockId)
    {
        EnsureProjectIsOpen();

        ProjectBlock? block = CurrentProject!.Blocks.FirstOrDefault(
            item => item.Id == blockId);

        if (block is null)
            return false;

        CurrentProject.Blocks.Remove(block);

        // Closes the gap left by the removed block, e.g. orders 0, 2 become 0, 1.
        NormalizeBlockOrder();

        SetModified(true);
        OnProjectChanged();

        return true;
    }

    public ProjectBlock? GetBlock(Guid blockId)
    {
        if (CurrentProject is null)
            return null;

        return CurrentProject.Blocks.FirstOrDefault(
            block => block.Id == blockId);
    }

    /// <summary>
    /// Stores the value as invariant-culture text along with its runtime type name, so 0.5 becomes
    /// "0.5" on any system locale, and an enum is stored by its name, which the generic getter
    /// parses back. An existing parameter is matched ignoring case. A null value becomes empty text
    /// typed as String. The project is marked modified even when the value is unchanged, which is
    /// why the property classes compare before calling.
    /// </summary>
    public void SetBlockParameter(
        Guid blockId,
        string parameterName,
        object value)
    {
        EnsureProjectIsOpen();

        ProjectBlock block = GetBlock(blockId)
            ?? throw new KeyNotFoundException($"Блок {blockId} не найден.");

        BlockParameter? parameter = block.Parameters.FirstOrDefault(
            item => string.Equals(
                item.Name,
                parameterName,
                StringComparison.OrdinalIgnoreCase));

        string valueToStore = Convert.ToString(
            value,
            CultureInfo.InvariantCulture) ?? string.Empty;

        string valueTypeName =
            value?.GetType().FullName
            ?? typeof(string).FullName!;

        if (parameter is null)
        {
            parameter = new BlockParameter
            {
                Name = parameterName,
                Value = valueToStore,
                ValueType = valueTypeName
            };

            block.Parameters.Add(parameter);
        }
        else
        {
            parameter.Value = valueToStore;
            parameter.ValueType = valueTypeName;
        }

        SetModified(true);
        OnProjectChanged();
    }

    /// <summary>
    /// Returns defaultValue when the block or parameter is missing, the text is blank, or
    /// conversion throws, so a bad stored value does not surface as an exception. Nullable targets
    /// convert to their underlying type. Example: stored "2.5" requested as int fails in ChangeType
    /// and yields the default.
    /// </summary>
    public T GetBlockParameter<T>(
        Guid blockId,
        string parameterName,
        T defaultValue)
    {
        ProjectBlock? block = GetBlock(blockId);

        if (block is null)
            return defaultValue;

        BlockParameter? parameter = block.Parameters.FirstOrDefault(
            item => string.Equals(
                item.Name,
                parameterName,
                StringComparison.OrdinalIgnoreCase));

        if (parameter is null ||
            string.IsNullOrWhiteSpace(parameter.Value))
        {
            return defaultValue;
        }

        try
        {
            Type targetType =
                Nullable.GetUnderlyingType(typeof(T))
                ?? typeof(T);

            // Convert.ChangeType cannot target enums, so they are parsed by name ignoring case;
            // numeric text such as "3" is also accepted by Enum.Parse.
            if (targetType.IsEnum)
            {
                object enumValue = Enum.Parse(
                    targetType,
                    parameter.Value,
                    ignoreCase: true);

                return (T)enumValue;
            }

            object convertedValue = Convert.ChangeType(
                parameter.Value,
                targetType,
                CultureInfo.InvariantCulture);

            return convertedValue is T typedValue
                ? typedValue
                : defaultValue;
        }
        catch
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns false for the first block (index 0) and for an unknown id (index -1).
    /// </summary>
    public bool MoveBlockUp(Guid blockId)
    {
        EnsureProjectIsOpen();

        NormalizeBlockOrder();

        int index = CurrentProject!.Blocks.FindIndex(
            block => block.Id == blockId);

        if (index <= 0)
            return false;

        ProjectBlock block = CurrentProject.Blocks[index];

        CurrentProject.Blocks.RemoveAt(index);
        CurrentProject.Blocks.Insert(index - 1, block);

        ReindexBlocks();

        SetModified(true);
        OnProjectChanged();

        return true;
    }

    public bool MoveBlockDown(Guid blockId)
    {
        EnsureProjectIsOpen();

        NormalizeBlockOrder();

        int index = CurrentProject!.Blocks.FindIndex(
            block => block.Id == blockId);

        // Rejects an unknown id and the last block, which has nowhere to move.
        if (index < 0 || index >= CurrentProject.Blocks.Count - 1)
            return false;

        ProjectBlock block = CurrentProject.Blocks[index];

        CurrentProject.Blocks.RemoveAt(index);
        CurrentProject.Blocks.Insert(index + 1, block);

        ReindexBlocks();

        SetModified(true);
        OnProjectChanged();

        return true;
    }

    /// <summary>
    /// Unsaved changes are discarded; nothing here checks IsModified.
    /// </summary>
    public void CloseProject()
    {
        CurrentProject = null;
        CurrentProjectXmlPath = null;
        SetModified(false);
        OnProjectChanged();
    }

    private void NormalizeBlockOrder()
    {
        if (CurrentProject is null)
            return;

        // OrderBy is stable, so blocks with equal Order keep their current relative order.
        CurrentProject.Blocks = CurrentProject.Blocks
            .OrderBy(block => block.Order)
            .ToList();

        ReindexBlocks();
    }

    private void EnsureProjectIsOpen()
    {
        if (CurrentProject is null)
            throw new InvalidOperationException("Сначала создайте или откройте проект.");
    }

    /// <summary>
    /// ModifiedChanged fires only on an actual change of the flag.
    /// </summary>
    private void SetModified(bool value)
    {
        if (IsModified == value)
            return;

        IsModified = value;
        ModifiedChanged?.Invoke(this, EventArgs.Empty);
    }

    private void OnProjectChanged()
    {
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    private static string MakeSafeFileName(string value)
    {
        char[] invalidCharacters = Path.GetInvalidFileNameChars();

        string safeName = new(
            value.Trim()
                .Select(character =>
                    invalidCharacters.Contains(character)
                        ? '_'
                        : character)
                .ToArray());

        // Trimming happens after replacement, so a replaced character at either end stays as an
        // underscore.
        return safeName.Trim('.', ' ');
    }
}
