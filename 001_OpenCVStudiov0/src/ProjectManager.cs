using System.Windows.Forms;
using System.Xml.Serialization;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Owns the open project, its paths on disk and its modified flag, and raises change events.
    /// </summary>
    public sealed class ProjectManager
    {
        public OpenCvStudioProject? CurrentProject
        {
            get;
            private set;
        }

        public string? CurrentProjectXmlPath
        {
            get;
            private set;
        }

        public string? CurrentProjectDirectory
        {
            get;
            private set;
        }

        public bool HasProject
            => CurrentProject != null;

        public bool IsModified
        {
            get;
            private set;
        }

        public event EventHandler? ProjectChanged;

        public event EventHandler? ModifiedChanged;

        /// <summary>
        /// ModifiedChanged is raised before ProjectChanged, so handlers see the updated flag.
        /// </summary>
        private void MarkAsChanged()
        {
            IsModified = true;

            OnModifiedChanged();
            OnProjectChanged();
        }

        private void OnProjectChanged()
            => ProjectChanged?.Invoke(
                this,
                EventArgs.Empty);

        private void OnModifiedChanged()
            => ModifiedChanged?.Invoke(
                this,
                EventArgs.Empty);

        /// <summary>
        /// Creates the folder &lt;parent&gt;/&lt;name&gt; with an Images subfolder and writes
        /// &lt;name&gt;.xml there right away.
        /// </summary>
        public void CreateNewProject(
            string parentDirectory,
            string projectName)
        {
            if (string.IsNullOrWhiteSpace(
                parentDirectory))
            {
                throw new ApplicationException(
                    "Не выбран каталог для проекта.");
            }

            if (string.IsNullOrWhiteSpace(
                projectName))
            {
                throw new ApplicationException(
                    "Не указано имя проекта.");
            }

            char[] invalidCharacters =
                Path.GetInvalidFileNameChars();

            // The name becomes both a folder and a file name, so it is checked against the invalid
            // file-name characters.
            if (projectName.Any(
                character =>
                    invalidCharacters.Contains(
                        character)))
            {
                throw new ApplicationException(
                    "Имя проекта содержит " +
                    "недопустимые символы.");
            }

            string projectDirectory =
                Path.Combine(
                    parentDirectory,
                    projectName);

            string imagesDirectory =
                Path.Combine(
                    projectDirectory,
                    "Images");

            string xmlPath =
                Path.Combine(
                    projectDirectory,
                    $"{projectName}.xml");

            // The project is never created inside an existing folder of the same name, which
            // prevents mixing in files that are already there.
            if (Directory.Exists(
                projectDirectory))
            {
                throw new ApplicationException(
                    "Проект с таким именем " +
                    "уже существует.");
            }

            Directory.CreateDirectory(
                projectDirectory);

            Directory.CreateDirectory(
                imagesDirectory);

            CurrentProject =
                new OpenCvStudioProject
                {
                    Name = projectName,
                    InputImagePath = string.Empty,
                };

            CurrentProjectXmlPath =
                xmlPath;

            CurrentProjectDirectory =
                projectDirectory;

            // Setting the flag directly fires no event. SaveProject then clears it and raises
            // ModifiedChanged.
            IsModified =
                true;

            SaveProject();

            OnProjectChanged();
        }

        /// <summary>
        /// Loads a project from XML. The folder that holds the file becomes the root for all
        /// relative image paths.
        /// </summary>
        public void OpenProject(string projectXmlPath)
        {
            if (!File.Exists(projectXmlPath))
            {
                throw new ApplicationException(
                    "XML-файл проекта не найден.");
            }

            var serializer =
                new XmlSerializer(
                    typeof(OpenCvStudioProject));

            using var stream =
                new FileStream(
                    projectXmlPath,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read);

            // The check catches a wrong root type in the file. Malformed XML throws from
            // Deserialize itself.
            if (serializer.Deserialize(stream) is
                not OpenCvStudioProject project)
            {
                throw new ApplicationException(
                    "Не удалось загрузить " +
                    "данные проекта.");
            }

            string? projectDirectory =
                Path.GetDirectoryName(
                    projectXmlPath);

            if (string.IsNullOrWhiteSpace(
                projectDirectory))
            {
                throw new ApplicationException(
                    "Не удалось определить " +
                    "каталог проекта.");
            }

            CurrentProject =
                project;

            CurrentProjectXmlPath =
                projectXmlPath;

            CurrentProjectDirectory =
                projectDirectory;

            // A freshly loaded project counts as unmodified.
            IsModified = false;

            OnModifiedChanged();
            OnProjectChanged();
        }

        /// <summary>
        /// Overwrites the XML file completely, because FileMode.Create truncates it. The file stays
        /// locked while it is written.
        /// </summary>
        public void SaveProject()
        {
            if (CurrentProject == null ||
                string.IsNullOrWhiteSpace(
                    CurrentProjectXmlPath))
            {
                throw new ApplicationException(
                    "Нет открытого проекта.");
            }

            var serializer =
                new XmlSerializer(
                    typeof(OpenCvStudioProject));

            using var stream =
                new FileStream(
                    CurrentProjectXmlPath,
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.None);

            serializer.Serialize(
                stream,
                CurrentProject);

            IsModified = false;

            OnModifiedChanged();
        }

        /// <summary>
        /// Copies an image into Images as 01_Input with its original extension, and returns the
        /// full path of the copy.
        /// </summary>
        public string AddInputImage(
            string sourceImagePath)
        {
            if (CurrentProject == null ||
                string.IsNullOrWhiteSpace(
                    CurrentProjectDirectory))
            {
                throw new ApplicationException(
                    "Нет открытого проекта.");
            }

            if (string.IsNullOrWhiteSpace(
                sourceImagePath))
            {
                throw new ApplicationException(
                    "Не выбран файл изображения.");
            }

            if (!File.Exists(
                sourceImagePath))
            {
                throw new ApplicationException(
                    "Файл изображения не найден.");
            }

            string inputDirectory =
                Path.Combine(
                    CurrentProjectDirectory,
                    "Images");

            Directory.CreateDirectory(
                inputDirectory);

            string fileExtension =
                Path.GetExtension(
                    sourceImagePath);

            string destinationFileName =
                $"01_Input{fileExtension}";

            string destinationPath =
                Path.Combine(
                    inputDirectory,
                    destinationFileName);

            // Every earlier 01_Input.* file is deleted first, so a different extension does not
            // leave a stale input behind.
            foreach (string file in Directory.GetFiles(
                inputDirectory,
                "01_Input.*"))
            {
                File.Delete(file);
            }

            File.Copy(
                sourceImagePath,
                destinationPath,
                true);

            // The stored path is relative to the project folder, so the project can be moved as a
            // whole.
            string relativePath =
                Path.Combine(
                    "Images",
                    destinationFileName);

            CurrentProject.InputImagePath =
                relativePath;

            MarkAsChanged();

            return destinationPath;
        }

        /// <summary>
        /// Copies a block's output into Blocks/&lt;Order:000&gt;_&lt;Name&gt; and stores the
        /// relative path on the block.
        /// </summary>
        public string AddBlockImage(
            Guid blockId,
            string sourceImagePath,
            string destinationBaseName)
        {
            if (CurrentProject == null ||
                string.IsNullOrWhiteSpace(
                    CurrentProjectDirectory))
            {
                throw new ApplicationException(
                    "Нет открытого проекта.");
            }

            ProjectBlock? block =
                GetBlock(blockId);

            if (block == null)
            {
                throw new ApplicationException(
                    "Блок не найден.");
            }

            string sourcePath =
                Path.GetFullPath(
                    sourceImagePath);

            if (!File.Exists(sourcePath))
            {
                throw new ApplicationException(
                    $"Файл изображения не найден:\n" +
                    $"{sourcePath}");
            }

            // The folder name contains the current Order, so moving a block later changes the
            // folder its next output goes into.
            string blockDirectory =
                Path.Combine(
                    CurrentProjectDirectory,
                    "Blocks",
                    $"{block.Order:000}_{block.Name}");

            Directory.CreateDirectory(
                blockDirectory);

            string extension =
                Path.GetExtension(
                    sourcePath);

            // A source file with no extension is stored with a .png extension.
            if (extension.Length == 0)
            {
                extension = ".png";
            }

            string destinationFileName =
                $"{destinationBaseName}" +
                $"{extension}";

            string destinationPath =
                Path.Combine(
                    blockDirectory,
                    destinationFileName);

            // Необходимо заменить предыдущий выходной файл
            // того же вида, если он уже существует.
            foreach (
                string existingFile in
                Directory.GetFiles(
                    blockDirectory,
                    $"{destinationBaseName}.*"))
            {
                File.Delete(existingFile);
            }

            File.Copy(
                sourcePath,
                destinationPath,
                true);

            string relativePath =
                Path.Combine(
                    "Blocks",
                    $"{block.Order:000}_{block.Name}",
                    destinationFileName);

            block.OutputImagePath =
                relativePath;

            MarkAsChanged();

            return destinationPath;
        }

        /// <summary>
        /// Resolves the stored relative input path against the project folder.
        /// </summary>
        public string GetInputImageFullPath()
        {
            if (CurrentProject == null)
            {
                throw new ApplicationException(
                    "Нет открытого проекта.");
            }

            if (string.IsNullOrWhiteSpace(
                CurrentProjectDirectory))
            {
                throw new ApplicationException(
                    "Нет открытого каталога проекта.");
            }

            if (string.IsNullOrWhiteSpace(
                CurrentProject.InputImagePath))
            {
                throw new ApplicationException(
                    "Входное изображение " +
                    "не назначено.");
            }

            return Path.GetFullPath(
                Path.Combine(
                    CurrentProjectDirectory,
                    CurrentProject.InputImagePath));
        }

        /// <summary>
        /// Throws when the block has no stored output, and the message tells the user to run the
        /// pipeline first.
        /// </summary>
        public string GetBlockImageFullPath(
            Guid blockId)
        {
            if (CurrentProject == null)
            {
                throw new ApplicationException(
                    "Нет открытого проекта.");
            }

            if (string.IsNullOrWhiteSpace(
                CurrentProjectDirectory))
            {
                throw new ApplicationException(
                    "Нет открытого каталога проекта.");
            }

            ProjectBlock? block =
                GetBlock(blockId);

            if (block == null)
            {
                throw new ApplicationException(
                    "Блок не найден.");
            }

            if (string.IsNullOrWhiteSpace(
                block.OutputImagePath))
            {
                throw new ApplicationException(
                    $"Результат блока " +
                    $"{block.Name} отсутствует. " +
                    $"Сначала запустите конвейер.");
            }

            return Path.GetFullPath(
                Path.Combine(
                    CurrentProjectDirectory,
                    block.OutputImagePath));
        }

        /// <summary>
        /// Inserts a block right after the selected one, at the end when nothing is selected, or at
        /// insertIndex clamped to 0..Count. The new block becomes selected.
        /// </summary>
        public ProjectBlock AddBlock(
            string blockType,
            string blockName,
            int? insertIndex = null)
        {
            if (CurrentProject == null)
            {
                throw new ApplicationException(
                    "Нет открытого проекта.");
            }

            foreach (ProjectBlock block in
                     CurrentProject.Blocks
                         .OrderBy(
                             item => item.Order))
            {
                if (block.Order >= 0 &&
                    block.Order < 100)
                {
                    block.Order += 100;
                }
            }

            var newBlock =
                new ProjectBlock
                {
                    Type = blockType,
                    Name = blockName,
                };

            int targetIndex;

            if (insertIndex.HasValue)
            {
                targetIndex =
                    Math.Max(
                        0,
                        Math.Min(
                            insertIndex.Value,
                            CurrentProject.Blocks.Count));
            }
            else
            {
                int selectedIndex =
                    CurrentProject.SelectedBlockIndex;

                if (selectedIndex >= 0 &&
                    selectedIndex <
                        CurrentProject.Blocks.Count)
                {
                    targetIndex =
                        selectedIndex + 1;
                }
                else
                {
                    targetIndex =
                        CurrentProject.Blocks.Count;
                }
            }

            if (targetIndex <=
                CurrentProject.Blocks.Count)
            {
                CurrentProject.Blocks.Insert(
                    targetIndex,
                    newBlock);

                CurrentProject
                    .SelectedBlockIndex =
                        targetIndex;
            }
            else
            {
                CurrentProject.Blocks.Add(
                    newBlock);

                CurrentProject
                    .SelectedBlockIndex =
                        CurrentProject.Blocks.Count - 1;
            }

            // After every insert, Order is renumbered 0..n-1 to match list positions, so any
            // earlier Order values are overwritten.
            for (int i = 0;
                 i < CurrentProject.Blocks.Count;
                 i++)
            {
                CurrentProject
                    .Blocks[i]
                    .Order = i;
            }

            MarkAsChanged();

            return newBlock;
        }

        /// <summary>
        /// Returns false when there is no project or the block is not found. Otherwise it removes
        /// the block, renumbers Order and fixes the selection.
        /// </summary>
        public bool RemoveBlock(Guid blockId)
        {
            if (CurrentProject is null)
            {
                return false;
            }

            ProjectBlock? blockToRemove =
                CurrentProject.Blocks
                    .FirstOrDefault(
                        block =>
                            block.Id == blockId);

            if (blockToRemove is null)
            {
                return false;
            }

            int removedIndex =
                CurrentProject.Blocks.IndexOf(
                    blockToRemove);

            bool selectedBlockWasRemoved =
                CurrentProject
                    .SelectedBlockIndex
                    == removedIndex;

            CurrentProject.Blocks
                .Remove(blockToRemove);

            for (int i = 0;
                 i < CurrentProject.Blocks.Count;
                 i++)
            {
                CurrentProject
                    .Blocks[i]
                    .Order = i;
            }

            // Removing the selected block selects the block that takes its place, or the new last
            // block. A selection after the removed block shifts down by one.
            if (CurrentProject.Blocks.Count == 0)
            {
                CurrentProject
                    .SelectedBlockIndex = -1;
            }
            else if (selectedBlockWasRemoved)
            {
                CurrentProject
                    .SelectedBlockIndex =
                        Math.Min(
                            removedIndex,
                            CurrentProject
                                .Blocks
                                .Count - 1);
            }
            else if (CurrentProject
                         .SelectedBlockIndex >
                     removedIndex)
            {
                CurrentProject
                    .SelectedBlockIndex--;
            }

            MarkAsChanged();

            return true;
        }

        public ProjectBlock? GetBlock(
            Guid blockId)
            => CurrentProject?.Blocks
                .FirstOrDefault(
                    block =>
                        block.Id == blockId);

        /// <summary>
        /// Adds or overwrites a parameter by exact, case-sensitive name, and marks the project as
        /// changed.
        /// </summary>
        public void SetBlockParameter(
            Guid blockId,
            string parameterName,
            object value)
        {
            ProjectBlock? block =
                GetBlock(blockId);

            if (block == null)
            {
                throw new ApplicationException(
                    "Блок не найден.");
            }

            if (string.IsNullOrWhiteSpace(
                parameterName))
            {
                throw new ApplicationException(
                    "Имя параметра не указано.");
            }

            ProjectBlockParameter? existingParameter =
                block.Parameters
                    .FirstOrDefault(
                        parameter =>
                            parameter.Name ==
                            parameterName);

            if (existingParameter != null)
            {
                existingParameter.Value =
                    value;
            }
            else
            {
                block.Parameters.Add(
                    new ProjectBlockParameter
                    {
                        Name = parameterName,
                        Value = value,
                    });
            }

            MarkAsChanged();
        }

        /// <summary>
        /// Returns defaultValue only when the parameter was never stored. A stored value is
        /// converted through GetValue&lt;T&gt;.
        /// </summary>
        public T GetBlockParameter<T>(
            Guid blockId,
            string parameterName,
            T defaultValue)
        {
            ProjectBlock? block =
                GetBlock(blockId);

            if (block == null)
            {
                throw new ApplicationException(
                    "Блок не найден.");
            }

            if (string.IsNullOrWhiteSpace(
                parameterName))
            {
                throw new ApplicationException(
                    "Имя параметра не указано.");
            }

            ProjectBlockParameter? parameter =
                block.Parameters
                    .FirstOrDefault(
                        item =>
                            item.Name ==
                            parameterName);

            if (parameter == null)
            {
                return defaultValue;
            }

            return parameter.GetValue<T>();
        }
        /// <summary>
        /// Перемещает блок вверх
        /// </summary>
        public bool MoveBlockUp(Guid blockId)
        {
            if (CurrentProject is null)
            {
                return false;
            }

            // The neighbour is found by sorting on Order. Only the two Order values are swapped,
            // and list positions stay the same.
            List<ProjectBlock> blocks =
                CurrentProject.Blocks
                    .OrderBy(block => block.Order)
                    .ToList();

            int index = blocks.FindIndex(
                block => block.Id == blockId);

            // Index 0 cannot move up, and -1 means the block is not in the project.
            if (index <= 0)
            {
                return false;
            }

            ProjectBlock currentBlock =
                blocks[index];

            ProjectBlock previousBlock =
                blocks[index - 1];

            int currentOrder =
                currentBlock.Order;

            currentBlock.Order =
                previousBlock.Order;

            previousBlock.Order =
                currentOrder;

            // The selection index is set in Order sequence, not list position.
            CurrentProject.SelectedBlockIndex =
                index - 1;

            MarkAsChanged();

            return true;
        }
        /// <summary>
        /// Перемещает блок вниз
        /// </summary>
        public bool MoveBlockDown(Guid blockId)
        {
            if (CurrentProject is null)
            {
                return false;
            }

            List<ProjectBlock> blocks =
                CurrentProject.Blocks
                    .OrderBy(block => block.Order)
                    .ToList();

            int index = blocks.FindIndex(
                block => block.Id == blockId);

            // The last block cannot move down, and a missing block gives -1.
            if (index < 0 ||
                index >= blocks.Count - 1)
            {
                return false;
            }

            ProjectBlock currentBlock =
                blocks[index];

            ProjectBlock nextBlock =
                blocks[index + 1];

            int currentOrder =
                currentBlock.Order;

            currentBlock.Order =
                nextBlock.Order;

            nextBlock.Order =
                currentOrder;

            CurrentProject.SelectedBlockIndex =
                index + 1;

            MarkAsChanged();

            return true;
        }

        /// <summary>
        /// Clears the project in memory only. Nothing is saved, and unsaved changes are discarded.
        /// </summary>
        public void CloseProject()
        {
            CurrentProject = null;
            CurrentProjectXmlPath = null;
            CurrentProjectDirectory = null;

            IsModified = false;

            OnModifiedChanged();
            OnProjectChanged();
        }
    }
}
