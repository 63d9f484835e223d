/*
 * The main window of a block-based image-processing editor. The constructor creates a
 * ProjectManager and a PipelineExecutor bound to that same manager, then hands the block tree,
 * pipeline panel and property grid to a BlockLibraryController whose events the form handles.
 * Toolbar handlers create, open and save projects and run the whole pipeline, while ProjectChanged
 * refreshes the title, the Save/Run buttons and both preview boxes. Selecting a block or editing
 * one of its properties runs the pipeline up to that block and shows the result in the right
 * preview box; an explicit preview request opens an OpenCV window instead. Every image put into a
 * preview box goes through ReplacePictureBoxImage, which disposes the previous image, so each box
 * owns the bitmap it shows.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace OpenCVStudio_v0
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds the open project; the executor and the block controller are given this same
        /// instance, so they all work on whichever project is current.
        /// </summary>
        private readonly ProjectManager projectManager;
        /// <summary>
        /// Built from projectManager, so each run reads the blocks of the currently open project.
        /// </summary>
        private readonly PipelineExecutor pipelineExecutor;

        /// <summary>
        /// Not readonly because MainForm_FormClosed disposes it and sets it to null.
        /// </summary>
        private BlockLibraryController blockLibraryController;
        /// <summary>
        /// Block last reported by BlockSelected; while it is null, ShowSelectedBlockPreview does
        /// nothing, so property edits do not refresh any preview.
        /// </summary>
        private ProjectBlock selectedProjectBlock;
        /// <summary>
        /// At most one About window at a time; the field is cleared when that window closes.
        /// </summary>
        private AboutForm aboutForm;



        public MainForm()
        {
            // Must run first, because every following step uses controls that the designer code
            // creates.
            InitializeComponent();

            projectManager = new ProjectManager();
            // The executor needs the manager, so the manager is created before it and before the
            // block controller that also receives it.
            pipelineExecutor = new PipelineExecutor(projectManager);

            ConfigurePreviewControls();
            SubscribeEvents();
            CreateBlockLibraryController();

            // Sets the title and the Save/Run buttons from whatever project state the new manager
            // reports.
            UpdateProjectInterface();
        }



        #region Инициализация

        private void ConfigurePreviewControls()
        {
            // Zoom scales each image to fit its box while keeping the aspect ratio.
            pictureBoxPreviewL.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBoxPreviewR.SizeMode = PictureBoxSizeMode.Zoom;

            // Dark grey shows around letterboxed images and fills a box that has no image.
            var previewBackColor = Color.FromArgb(40, 40, 40);
            pictureBoxPreviewL.BackColor = previewBackColor;
            pictureBoxPreviewR.BackColor = previewBackColor;
        }

        private void SubscribeEvents()
        {
            projectManager.ProjectChanged += ProjectManager_ProjectChanged;
            propertyGridBlock.PropertyValueChanged += PropertyGridBlock_PropertyValueChanged;
        }

        private void CreateBlockLibraryController()
        {
            // The controller drives the block tree, the pipeline panel and the property grid; the
            // form only reacts to the three events subscribed below.
            blockLibraryController = new BlockLibraryController(
                treeViewBlocks,
                panelPipeline,
                projectManager,
                propertyGridBlock);

            blockLibraryController.BlockAdded += BlockLibraryController_BlockAdded;
            blockLibraryController.BlockSelected += BlockLibraryController_BlockSelected;
            blockLibraryController.PreviewRequested += BlockLibraryController_PreviewRequested;
        }

        #endregion

        #region Проект

        /// <summary>
        /// Asks for a folder, then a name; cancelling either dialog returns before anything in the
        /// project or the UI changes.
        /// </summary>
        private void btnNewProject_Click(object sender, EventArgs e)
        {
            try
            {
                using (var folderDialog = new FolderBrowserDialog())
                {
                    folderDialog.Description = "Выберите папку для хранения нового проекта";
                    folderDialog.ShowNewFolderButton = true;

                    if (folderDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    // Default name built from the current time in yyyyMMdd_HHmmss form, so two
                    // projects created at different seconds get different defaults.
                    var suggestedProjectName =
                        $"NewProject_{DateTime.Now:yyyyMMdd_HHmmss}";

                    var answer = Interaction.InputBox(
                        "Введите имя нового проекта:",
                        "Создание проекта",
                        suggestedProjectName);

                    // Interaction.InputBox returns an empty string on Cancel, so cancelling and
                    // entering a blank name both abort here.
                    if (string.IsNullOrWhiteSpace(answer))
                    {
                        return;
                    }

                    // Cleared before the project is replaced, so the property grid no longer edits
                    // a block from the old project.
                    ClearSelectedBlock();

                    projectManager.CreateNewProject(
                        folderDialog.SelectedPath,
                        answer.Trim());

                    // The controller rebuilds its pipeline view from the new project.
                    blockLibraryController?.ReloadPipeline();
                    // Loads the new project's source images into both preview boxes.
                    ShowProjectImage();

                    MessageBox.Show(
                        $"Проект «{answer.Trim()}» создан.",
                        "Новый проект",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                ShowError(ex, "Ошибка создания проекта");
            }
        }

        private void btnOpenProject_Click(object sender, EventArgs e)
        {
            try
            {
                // The project is a single XML file; the dialog proposes project.xml and accepts
                // only an existing file.
                using (var openDialog = new OpenFileDialog
                {
                    Title = "Открыть проект OpenCV Studio",
                    Filter = "Проект OpenCV Studio (*.xml)|*.xml",
                    FileName = "project.xml",
                    CheckFileExists = true,
                    Multiselect = false
                })
                {
                    if (openDialog.ShowDialog() != DialogResult.OK)
                        return;
                    // Same order as in btnNewProject_Click: clear the selection, load, rebuild the
                    // pipeline view, then show the source images.
                    ClearSelectedBlock();

                    projectManager.OpenProject(openDialog.FileName);
                    blockLibraryController?.ReloadPipeline();
                    ShowProjectImage();
                }
            }
            catch (Exception ex)
            {
                ShowError(ex, "Ошибка открытия проекта");
            }
        }

        private void btnSaveProject_Click(object sender, EventArgs e)
        {
            try
            {
                // The Save button is only enabled while a project exists; see
                // UpdateProjectInterface.
                projectManager.SaveProject();

                MessageBox.Show(
                    "Проект сохранён.",
                    "Сохранение",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ShowError(ex, "Ошибка сохранения проекта");
            }
        }

        #endregion

        #region Запуск

        private void btnRun_Click(object sender, EventArgs e)
        {
            try
            {
                // The result is disposed when the method ends; ShowProcessedImage converts its Mat
                // into a separate Bitmap first, so the preview box never refers to the disposed
                // result.
                using var result =
                    pipelineExecutor.ExecuteAll();

                ShowPipelineInfo(result);
                // A null result image makes ShowProcessedImage throw ArgumentNullException, which
                // is reported through ShowError below.
                ShowProcessedImage(result.Image);
            }
            catch (Exception ex)
            {
                ShowError(ex, "Ошибка выполнения pipeline");
            }
        }

        #endregion

        #region События проекта

        private void ProjectManager_ProjectChanged(
            object sender,
            EventArgs e)
        {
            UpdateProjectInterface();
            ShowProjectImage();
        }

        private void UpdateProjectInterface()
        {
            var projectName =
                projectManager.CurrentProject?.ProjectName ?? "Проект не открыт";

            // Marks unsaved changes, e.g. a modified project named Demo gives the title "OpenCV
            // Studio — Demo *".
            var modifiedMarker =
                projectManager.IsModified ? " *" : string.Empty;

            Text = $"OpenCV Studio — {projectName}{modifiedMarker}";

            var hasProject = projectManager.HasProject;

            // Saving and running need a project, so both buttons follow HasProject.
            btnSaveProject.Enabled = hasProject;
            btnRun.Enabled = hasProject;
        }

        private void ClearSelectedBlock()
        {
            selectedProjectBlock = null;
            propertyGridBlock.SelectedObject = null;
        }

        #endregion

        #region Изображение

        /// <summary>
        /// Left box gets the main source image; the right box gets the second source image, else a
        /// copy of the main image, else nothing.
        /// </summary>
        private void ShowProjectImage()
        {
            var mainImagePath = GetMainSourceImagePath();
            var secondImagePath = GetSecondSourceImagePath();

            var mainBitmap = LoadBitmapCopy(mainImagePath);

            Bitmap secondBitmap;

            if (!string.IsNullOrWhiteSpace(secondImagePath))
            {
                secondBitmap = LoadBitmapCopy(secondImagePath);
            }
            else if (mainBitmap != null)
            {
                // A separate copy is needed because each box disposes its own image on
                // replacement; one shared Bitmap would be disposed while the other box still
                // displays it.
                secondBitmap = new Bitmap(mainBitmap);
            }
            else
            {
                secondBitmap = null;
            }

            ReplacePictureBoxImage(
                pictureBoxPreviewL,
                mainBitmap);

            ReplacePictureBoxImage(
                pictureBoxPreviewR,
                secondBitmap);
        }

        /// <summary>
        /// The new image is assigned before the old one is disposed, so the box never holds a
        /// disposed image; passing null clears the box and frees its image.
        /// </summary>
        private static void ReplacePictureBoxImage(
            PictureBox pictureBox,
            Image newImage)
        {
            ArgumentNullException.ThrowIfNull(pictureBox);

            var oldImage = pictureBox.Image;

            pictureBox.Image = newImage;

            oldImage?.Dispose();
        }
        /// <summary>
        /// An empty Mat clears the right box instead of converting; any other Mat becomes a new
        /// Bitmap that does not depend on the Mat, so the caller can dispose it.
        /// </summary>
        private void ShowProcessedImage(Mat image)
        {
            ArgumentNullException.ThrowIfNull(image);

            if (image.Empty())
            {
                ReplacePictureBoxImage(
                    pictureBoxPreviewR,
                    null);

                return;
            }

            var bitmap = BitmapConverter.ToBitmap(image);

            ReplacePictureBoxImage(
                pictureBoxPreviewR,
                bitmap);
        }
        /// <summary>
        /// Converts the image to 3-channel BGR, draws the contours on that copy in green and shows
        /// it in the right box; the source Mat is not modified.
        /// </summary>
        private void ShowProcessedImage(Mat image, ContourData contours)
        {
            ArgumentNullException.ThrowIfNull(image);
            ArgumentNullException.ThrowIfNull(contours);

            if (image.Empty())
            {
                ReplacePictureBoxImage(
                    pictureBoxPreviewR,
                    null);

                return;
            }

            // The preview Mat is disposed at the end of the method; the Bitmap made from it below
            // stays valid on its own.
            using var previewImage = CreateContourPreviewImage(image);

            DrawContoursOnPreview(previewImage, contours);

            var bitmap = BitmapConverter.ToBitmap(previewImage);

            ReplacePictureBoxImage(
                pictureBoxPreviewR,
                bitmap);
        }
        #endregion

        #region Блоки

        private void BlockLibraryController_BlockAdded(
            object sender,
            ProjectBlockEventArgs e)
        {
            // Only the title and buttons are refreshed, e.g. to show the modified marker after a
            // block is added.
            UpdateProjectInterface();
        }

        private void BlockLibraryController_BlockSelected(
            object sender,
            ProjectBlockEventArgs e)
        {
            selectedProjectBlock = e.Block;
            // Stores the block first, because ShowSelectedBlockPreview reads it from the field.
            ShowSelectedBlockPreview();
        }

        /// <summary>
        /// Three cases: a block with an image file shows that file; a block with an
        /// ImageRelativePath parameter but no file raises an error; any other block runs the
        /// pipeline up to itself. Output goes to an OpenCV window, not the preview boxes.
        /// </summary>
        private void BlockLibraryController_PreviewRequested(
            object sender,
            ProjectBlockEventArgs e)
        {
            try
            {
                var sourceImagePath =
                    projectManager.GetBlockImageFullPath(e.Block.Id);

                if (!string.IsNullOrWhiteSpace(sourceImagePath))
                {
                    ShowSourceBlockPreview(
                        e.Block,
                        sourceImagePath);

                    return;
                }

                // The comparison with true turns a null Parameters list into false.
                var hasImagePath = e.Block.Parameters?.Any(
                    parameter => string.Equals(
                        parameter.Name,
                        "ImageRelativePath",
                        StringComparison.OrdinalIgnoreCase)) == true;

                if (hasImagePath)
                {
                    throw new InvalidOperationException(
                        $"Для блока «{e.Block.Name}» ещё не выбрано изображение.\n\n" +
                        "Нажмите кнопку 📁 и выберите файл.");
                }

                using var result =
                    pipelineExecutor.ExecuteToBlock(e.Block.Id);

                // Order is shown one-based, e.g. Order 0 gives "Блок 1 — name"; reusing the same
                // name lets a repeated preview update the existing OpenCV window.
                var windowName =
                    $"Блок {e.Block.Order + 1} — {e.Block.Name}";

                // For a DrawContours block the image is shown as it is, without the green overlay
                // added below.
                var isDrawContoursBlock = IsDrawContoursBlock(e.Block);

                if (result.Contours != null && !isDrawContoursBlock)
                {
                    using var previewImage =
                        CreateContourPreviewImage(result.Image);

                    DrawContoursOnPreview(
                        previewImage,
                        result.Contours);

                    Cv2.ImShow(windowName, previewImage);
                }
                else
                {
                    Cv2.ImShow(windowName, result.Image);
                }

                // A short WaitKey lets OpenCV's window system process events so the window is
                // painted.
                Cv2.WaitKey(1);
            }
            catch (Exception ex)
            {
                ShowError(ex, "Ошибка предпросмотра");
            }
        }
        /// <summary>
        /// Checks the path and the file, reads the image and shows it in an OpenCV window named
        /// after the block's one-based position.
        /// </summary>
        private static void ShowSourceBlockPreview(
            ProjectBlock block,
            string imagePath)
        {
            ArgumentNullException.ThrowIfNull(block);

            if (string.IsNullOrWhiteSpace(imagePath))
            {
                throw new ArgumentException(
                    "Не указан путь к изображению.",
                    nameof(imagePath));
            }

            if (!File.Exists(imagePath))
            {
                throw new FileNotFoundException(
                    $"Файл изображения блока «{block.Name}» не найден.",
                    imagePath);
            }

            // Unchanged keeps the file's alpha channel and bit depth instead of converting to
            // 8-bit BGR.
            using var sourceImage = Cv2.ImRead(
                imagePath,
                ImreadModes.Unchanged);

            // ImRead returns an empty Mat rather than throwing when it cannot decode the file.
            if (sourceImage.Empty())
            {
                throw new InvalidDataException(
                    "Не удалось прочитать изображение:\n" +
                    imagePath);
            }

            var windowName =
                $"Источник {block.Order + 1} — {block.Name}";

            Cv2.ImShow(
                windowName,
                sourceImage);

            Cv2.WaitKey(1);
        }
        private void PropertyGridBlock_PropertyValueChanged(
            object sender,
            PropertyValueChangedEventArgs e)
        {
            try
            {
                // Refresh redraws the grid so values changed alongside the edited one are shown
                // before the preview is rebuilt.
                propertyGridBlock.Refresh();
                ShowSelectedBlockPreview();
            }
            catch (Exception ex)
            {
                ShowError(ex, "Ошибка изменения параметра");
            }
        }
        private void ShowSelectedBlockPreview()
        {
            // Nothing to show without a selected block or an open project.
            if (selectedProjectBlock == null)
            {

                return;
            }

            if (!projectManager.HasProject)
            {
                return;
            }

            try
            {
                var sourceImagePath =
                    projectManager.GetBlockImageFullPath(
                        selectedProjectBlock.Id);

                // Block type names are compared case-insensitively here, while IsDrawContoursBlock
                // compares them exactly.
                var isSourceBlock =
                    string.Equals(
                        selectedProjectBlock.BlockType,
                        "ImageSource",
                        StringComparison.OrdinalIgnoreCase)
                    ||
                    string.Equals(
                        selectedProjectBlock.BlockType,
                        "SecondImageSource",
                        StringComparison.OrdinalIgnoreCase);

                if (!string.IsNullOrWhiteSpace(sourceImagePath))
                {
                    var bitmap = LoadBitmapCopy(sourceImagePath);

                    // An ImageSource block goes to the left box; any other block with an image
                    // file, including SecondImageSource, goes to the right box.
                    if (string.Equals(
                        selectedProjectBlock.BlockType,
                        "ImageSource",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        ReplacePictureBoxImage(
                            pictureBoxPreviewL,
                            bitmap);
                    }
                    else
                    {
                        ReplacePictureBoxImage(
                            pictureBoxPreviewR,
                            bitmap);
                    }

                    return;
                }

                // A source block without an image file clears its box, so no picture from an
                // earlier file stays on screen.
                if (isSourceBlock)
                {
                    if (string.Equals(
                        selectedProjectBlock.BlockType,
                        "ImageSource",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        ReplacePictureBoxImage(
                            pictureBoxPreviewL,
                            null);
                    }
                    else
                    {
                        ReplacePictureBoxImage(
                            pictureBoxPreviewR,
                            null);
                    }

                    return;
                }

                // Runs the pipeline up to the selected block; the result is disposed when the
                // method ends, after its image has been converted.
                using var result =
                    pipelineExecutor.ExecuteToBlock(
                        selectedProjectBlock.Id);

                ShowPipelineInfo(result);

                var isDrawContoursBlock =
                    IsDrawContoursBlock(
                        selectedProjectBlock);

                // Contours from the result are drawn over the image unless the block is
                // DrawContours itself.
                if (result.Contours != null &&
                    !isDrawContoursBlock)
                {
                    ShowProcessedImage(
                        result.Image,
                        result.Contours);
                }
                else
                {
                    ShowProcessedImage(
                        result.Image);
                }
            }
            catch (Exception ex)
            {
                ShowError(
                    ex,
                    "Ошибка предпросмотра блока");
            }
        }
        #endregion
        #region Контуры и завершение

        /// <summary>
        /// Exact, case-sensitive match on the block type "DrawContours".
        /// </summary>
        private static bool IsDrawContoursBlock(
        ProjectBlock block)
        {
            ArgumentNullException.ThrowIfNull(block);

            return string.Equals(
                block.BlockType,
                "DrawContours",
                StringComparison.Ordinal);
        }
        #endregion
        /// <summary>
        /// Returns a new 3-channel BGR Mat owned by the caller, so green contours can be drawn in
        /// colour: 1 channel is expanded from grey, 3 channels are copied, 4 channels lose alpha,
        /// and any other count throws.
        /// </summary>
        private static Mat CreateContourPreviewImage(Mat source)
        {
            ArgumentNullException.ThrowIfNull(source);

            if (source.Empty())
                throw new ArgumentException(
                    "Исходное изображение пустое.",
                    nameof(source));

            var preview = new Mat();

            try
            {
                switch (source.Channels())
                {
                    case 1:

                        Cv2.CvtColor(
                            source,
                            preview,
                            ColorConversionCodes.GRAY2BGR);

                        break;

                    case 3:

                        source.CopyTo(preview);

                        break;

                    case 4:

                        Cv2.CvtColor(
                            source,
                            preview,
                            ColorConversionCodes.BGRA2BGR);

                        break;

                    default:

                        throw new InvalidOperationException(
                            "Предпросмотр контуров поддерживает " +
                            "изображения с 1, 3 или 4 каналами. " +
                            $"Получено каналов: {source.Channels()}.");
                }

                return preview;
            }
            catch
            {
                // On any failure the partly built Mat is released before the exception is
                // rethrown, so the caller never receives or leaks it.
                preview.Dispose();
                throw;
            }
        }
        /// <summary>
        /// Draws into previewImage in place; an empty ContourData leaves the image unchanged.
        /// </summary>
        private static void DrawContoursOnPreview(
        Mat previewImage,
        ContourData contours)
        {
            ArgumentNullException.ThrowIfNull(previewImage);
            ArgumentNullException.ThrowIfNull(contours);

            if (previewImage.Empty())
                throw new ArgumentException(
                    "Изображение предпросмотра пустое.",
                    nameof(previewImage));

            // Проверка содержимого выполняется только после
            // проверки входных аргументов.
            if (contours.IsEmpty)
                return;

            // Index -1 draws every contour, in green (BGR 0,255,0), 2 pixels wide and antialiased.
            Cv2.DrawContours(
                image: previewImage,
                contours: contours.Contours,
                contourIdx: -1,
                color: new Scalar(0, 255, 0),
                thickness: 2,
                lineType: LineTypes.AntiAlias);
        }
        /// <summary>
        /// Shows only the exception message under the given title, without the stack trace.
        /// </summary>
        private static void ShowError(
            Exception exception,
            string title)
        {
            ArgumentNullException.ThrowIfNull(exception);

            MessageBox.Show(
                exception.Message,
                title,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        private void MainForm_FormClosed(
            object sender,
            FormClosedEventArgs e)
        {
            // Handlers are removed first, so no late event can touch the picture boxes or
            // controller being released below.
            projectManager.ProjectChanged -= ProjectManager_ProjectChanged;
            propertyGridBlock.PropertyValueChanged -= PropertyGridBlock_PropertyValueChanged;

            // Passing null disposes the images the preview boxes own.
            ReplacePictureBoxImage(pictureBoxPreviewL, null);
            ReplacePictureBoxImage(pictureBoxPreviewR, null);

            if (blockLibraryController != null)
            {
                blockLibraryController.BlockAdded -= BlockLibraryController_BlockAdded;
                blockLibraryController.BlockSelected -= BlockLibraryController_BlockSelected;
                blockLibraryController.PreviewRequested -= BlockLibraryController_PreviewRequested;

                // Disposed only after its events are unsubscribed, and the field is cleared so it
                // is not used again.
                blockLibraryController.Dispose();
                blockLibraryController = null;
            }

            selectedProjectBlock = null;

            try
            {
                Cv2.DestroyAllWindows();
            }
            catch
            {
                // Окна предпросмотра могли быть уже закрыты пользователем.
            }
        }
        /// <summary>
        /// Показывает в строке состояния результат последнего
        /// выполнения pipeline.
        /// </summary>
        private void ShowPipelineInfo(PipelineExecutionResult result)
        {
            // A blank result text shows the ready message instead of an empty status line.
            if (string.IsNullOrWhiteSpace(result.ResultText))
                toolStripStatusLabelInfo.Text = "Готов.";
            else
                toolStripStatusLabelInfo.Text = result.ResultText;
        }
        /// <summary>
        /// Показывает в строке состояния краткий результат
        /// выполнения pipeline.
        /// </summary>
        private void ShowPipelineStatus(PipelineExecutionResult result)
        {
            // Same status text as ShowPipelineInfo, but a null result throws
            // ArgumentNullException.
            ArgumentNullException.ThrowIfNull(result);

            toolStripStatusLabelInfo.Text =
                string.IsNullOrWhiteSpace(result.ResultText)
                    ? "Готов."
                    : result.ResultText;
        }
        /// <summary>
        /// Maps a slot to its block type and returns the first block of that type, compared
        /// case-insensitively; returns null without a project or for an unmapped slot.
        /// </summary>
        private ProjectBlock FindSourceBlock(
        SourceImageSlot sourceSlot)
        {
            if (projectManager.CurrentProject == null)
            {
                return null;
            }

            // Any slot value other than Main or Second maps to an empty string, which the next
            // check turns into null.
            var blockType = sourceSlot switch
            {
                SourceImageSlot.Main => "ImageSource",
                SourceImageSlot.Second => "SecondImageSource",
                _ => string.Empty
            };

            if (string.IsNullOrWhiteSpace(blockType))
            {
                return null;
            }

            // If several blocks share the type, the one earliest in the Blocks list wins.
            return projectManager.CurrentProject.Blocks
                .FirstOrDefault(block =>
                    string.Equals(
                        block.BlockType,
                        blockType,
                        StringComparison.OrdinalIgnoreCase));
        }
        /// <summary>
        /// Null when the project has no ImageSource block; otherwise whatever path the manager
        /// reports for that block.
        /// </summary>
        private string GetMainSourceImagePath()
        {
            var sourceBlock = FindSourceBlock(
                SourceImageSlot.Main);

            if (sourceBlock == null)
            {
                return null;
            }

            return projectManager
                .GetBlockImageFullPath(sourceBlock.Id);
        }
        /// <summary>
        /// Same as GetMainSourceImagePath, for the SecondImageSource block.
        /// </summary>
        private string GetSecondSourceImagePath()
        {
            var sourceBlock = FindSourceBlock(
                SourceImageSlot.Second);

            if (sourceBlock == null)
            {
                return null;
            }

            return projectManager
                .GetBlockImageFullPath(sourceBlock.Id);
        }
        /// <summary>
        /// Returns null for a blank path or a file that does not exist, so callers can pass the
        /// result straight to a preview box.
        /// </summary>
        private static Bitmap LoadBitmapCopy(string imagePath)
        {
            if (string.IsNullOrWhiteSpace(imagePath) ||
                !File.Exists(imagePath))
            {
                return null;
            }

            using var originalBitmap = Image.FromFile(imagePath);

            // Создаётся независимая копия Bitmap,
            // чтобы файл не оставался заблокированным
            // и изображение отображалось в PictureBox независимо.
            return new Bitmap(originalBitmap);
        }
        /// <summary>
        /// Opens the About window without blocking this one, or brings an already open one to the
        /// front.
        /// </summary>
        private void toolStripButtonabout_Click(object sender, EventArgs e)
        {
            if (aboutForm == null || aboutForm.IsDisposed)
            {
                aboutForm = new AboutForm();

                // Clearing the field lets the next click create a fresh window.
                aboutForm.FormClosed += (s, args) =>
                    aboutForm = null;

                // Show with this form as owner keeps the About window above the main window and
                // closes it with its owner.
                aboutForm.Show(this);
            }
            else
            {
                aboutForm.Activate();
            }
        }

    }
}
