/*
 * Loads a block's main image from disk and places it in the pipeline context. GetImagePath gets
 * the full path from ProjectManager and rejects a missing choice or a missing file. Execute then
 * reads the file as a colour image and passes the Mat to the context with ReplaceImage before
 * setting the result text.
 */
using System;
using System.IO;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок источника основного изображения.
///
/// Основное изображение является изображением блока и хранится
/// отдельно от журналов, параметров и результатов выполнения.
/// </summary>
internal sealed class ImageSourceExecutor
    : IPipelineBlockExecutor
{
    /// <summary>
    /// Имя типа блока, назначаемое через реестр блоков.
    /// </summary>
    public string BlockType => "ImageSource";

    /// <summary>
    /// Загружает основное изображение блока.
    /// </summary>
    public void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(context);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // The path is checked before reading, so a missing selection or a missing file gets its
        // own message instead of showing up as an unreadable image.
        string imagePath =
            GetImagePath(block, projectManager);

        Mat? image = null;

        try
        {
            image = Cv2.ImRead(
                imagePath,
                ImreadModes.Color);

            // Cv2.ImRead reports an unreadable or unsupported file by returning an empty Mat
            // rather than throwing, so this check is the only sign that the read failed.
            if (image.Empty())
            {
                throw new InvalidDataException(
                    "OpenCV не удалось прочитать основное изображение.");
            }

            context.ReplaceImage(image);

            // Clearing the local keeps the finally block from disposing the Mat just passed to the
            // context. If ReplaceImage throws, the local is still set and the Mat is released.
            image = null;

            context.ResultText =
                "Загружено основное изображение: " +
                Path.GetFileName(imagePath);
        }
        finally
        {
            image?.Dispose();
        }
    }

    /// <summary>
    /// Возвращает путь основного изображения блока.
    /// </summary>
    private static string GetImagePath(
        ProjectBlock block,
        ProjectManager projectManager)
    {
        string? imagePath =
            projectManager.GetBlockImageFullPath(block.Id);

        if (string.IsNullOrWhiteSpace(imagePath))
        {
            throw new InvalidOperationException(
                "Для блока «" +
                block.Name +
                "» не выбрано основное изображение.\n\n" +
                "Нажмите кнопку 📁 и выберите файл.");
        }

        if (!File.Exists(imagePath))
        {
            throw new FileNotFoundException(
                "Файл основного изображения не найден.",
                imagePath);
        }

        return imagePath;
    }
}
