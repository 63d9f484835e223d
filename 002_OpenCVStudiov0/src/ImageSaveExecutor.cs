using System;
using System.IO;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок для сохранения текущего изображения.
///
/// Сохраняет входное Mat без изменения содержимого.
/// Поддерживаемые форматы: PNG, JPEG, BMP, TIFF.
/// </summary>
public sealed class ImageSaveExecutor : IImageBlockExecutor
{
    public string BlockType => "ImageSave";

    /// <summary>
    /// The returned Mat is the same instance as the input, so the caller must not dispose it
    /// separately as a new result.
    /// </summary>
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
        {
            throw new InvalidOperationException(
                "ImageSave: входное изображение пустое.");
        }

        // Defaults apply when the project stores no value: result.png as PNG with JPEG quality 95.
        string filePath = projectManager.GetBlockParameter<string>(
            block.Id,
            "FilePath",
            "result.png");

        ImageSaveFormat format = projectManager.GetBlockParameter<ImageSaveFormat>(
            block.Id,
            "Format",
            ImageSaveFormat.PNG);

        int jpegQuality = projectManager.GetBlockParameter<int>(
            block.Id,
            "JpegQuality",
            95);

        // A relative path is taken from the project folder, so the file is written into the
        // project; an absolute path stays as it is.
        filePath = Path.Combine(projectManager.CurrentProjectDirectory ?? string.Empty, filePath);

        string? directory = Path.GetDirectoryName(filePath);

        if (!string.IsNullOrWhiteSpace(directory))
        {
            Directory.CreateDirectory(directory);
        }

        try
        {
            bool written;

            // Only JPEG passes an encoder parameter; for the other formats the extension in
            // filePath, not the Format setting, decides the encoding.
            switch (format)
            {
                case ImageSaveFormat.JPEG:
                    written = Cv2.ImWrite(
                        filePath,
                        input,
                        new ImageEncodingParam(
                            ImwriteFlags.JpegQuality,
                            jpegQuality));
                    break;

                case ImageSaveFormat.PNG:
                    written = Cv2.ImWrite(filePath, input);
                    break;

                case ImageSaveFormat.BMP:
                    written = Cv2.ImWrite(filePath, input);
                    break;

                case ImageSaveFormat.TIFF:
                    written = Cv2.ImWrite(filePath, input);
                    break;

                default:
                    written = Cv2.ImWrite(filePath, input);
                    break;
            }

            // A false return means nothing was saved, which the catch below reports with the path.
            if (!written)
            {
                throw new IOException("Cv2.ImWrite не записал файл.");
            }

            // The input is passed on unchanged so later blocks can keep working on the same image.
            return input;
        }
        catch (Exception ex)
        {
            // Any encoder or IO failure is rethrown with the target path so the user sees which
            // file failed.
            throw new InvalidOperationException(
                $"Ошибка сохранения изображения: {filePath}",
                ex);
        }
    }
}
