using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок инверсии изображения.
///
/// Выполняет поразрядное отрицание OpenCV Mat.
/// Для каждого байта результата действует формула:
/// result = 255 - source.
///
/// Входные данные:
/// - input: входное изображение;
/// - block: настройки текущего блока;
/// - projectManager: хранилище параметров проекта.
///
/// Результат работы:
/// - возвращается новый Mat с инвертированными значениями яркости;
/// - входное изображение не изменяется;
/// - вызывающая сторона обязана освободить возвращаемый Mat.
/// </summary>
public sealed class InvertExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    public string BlockType => "Invert";

    /// <summary>
    /// Создаёт инвертированную копию входного изображения.
    /// </summary>
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // An empty Mat would yield an empty result, so it is rejected with a clear message.
        if (input.Empty())
            throw new ArgumentException(
                "В блок инверсии передано пустое изображение.",
                nameof(input));

        Mat output = new Mat();

        try
        {
            // The formula 255 - source holds only for 8-bit unsigned data; other depths get a
            // plain bit flip.
            Cv2.BitwiseNot(
                input,
                output);

            if (output.Empty())
                throw new InvalidOperationException(
                    "Блок инверсии вернул пустое изображение.");

            return output;
        }
        catch
        {
            // Disposed only on failure; on success the caller owns the result.
            output.Dispose();
            throw;
        }
    }
}
