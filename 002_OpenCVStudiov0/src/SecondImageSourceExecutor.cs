/*
 * Loads a user-chosen image file in color and installs it as the second image of the pipeline
 * context. GetImagePath resolves the block's stored path through ProjectManager and fails early
 * when no file is chosen or the file is missing. Execute then reads the file with OpenCV, hands
 * the Mat to the context and reports the file name in ResultText.
 */
using System;
using System.IO;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок конвейера.
/// Загружает второе изображение и заменяет им вторую ветку PipelineContext.
/// </summary>
internal sealed partial class SecondImageSourceExecutor : IPipelineBlockExecutor
{
    public string BlockType => "SecondImageSource";

    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        string imagePath = GetImagePath(block, projectManager);
        // Nullable so the finally can tell whether ownership has been handed to the context.
        Mat? loadedImage = null;

        try
        {
            // ImreadModes.Color yields three-channel BGR whatever the file holds. OpenCV returns
            // an empty Mat rather than throwing for a file it cannot decode, which is why the
            // emptiness check follows.
            loadedImage = Cv2.ImRead(
                imagePath,
                ImreadModes.Color);

            if (loadedImage.Empty())
            {
                throw new InvalidDataException(
                        "OpenCV не удалось прочитать второе изображение.");
            }

            context.ReplaceSecondImage(loadedImage);
            // After the handoff the context owns the Mat, and clearing the local keeps the finally
            // from disposing it. Any throw before this line, including one from
            // ReplaceSecondImage, leaves the Mat to be disposed there.
            loadedImage = null;

            context.ResultText =
                "Загружено второе изображение: "
                + Path.GetFileName(imagePath);
        }
        finally
        {
            loadedImage?.Dispose();
        }
    }

    private static string GetImagePath(
        ProjectBlock block,
        ProjectManager projectManager)
    {
        string chosenImagePath =
                projectManager.GetBlockImageFullPath(
                        block.Id);

        // An empty or whitespace path means no file was chosen; the message tells the user to pick
        // one with the 📁 button.
        if (string.IsNullOrWhiteSpace(chosenImagePath))
        {
            throw new InvalidOperationException(
                    "Для блока «"
                    + block.Name
                    + "» не выбрано второе изображение.\n\n"
                    + "Нажмите кнопку 📁 и выберите файл.");
        }

        if (!File.Exists(chosenImagePath))
        {
            throw new FileNotFoundException(
                    "Файл второго изображения не найден.",
                    chosenImagePath);
        }

        return chosenImagePath;
    }
}
