/*
 * Draws the contours that an earlier step left in the pipeline context onto a BGR copy of the
 * current image, then makes that copy the context image. Execute checks the context, reads and
 * clamps the color and thickness parameters, and builds a three-channel image with
 * CreateColorImage. It then draws every contour with anti-aliasing. The new image passes to the
 * context only after drawing succeeds, and on any failure it is disposed.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Рисует сохранённые контуры на результирующем изображении.
    /// </summary>
    internal sealed class DrawContoursExecutor : IPipelineBlockExecutor
    {
        /// <summary>
        /// Возвращает тип блока, который обслуживает данный исполнитель.
        /// </summary>
        public string BlockType => "DrawContours";

        /// <summary>
        /// Рисует все найденные контуры на текущем результате обработки.
        /// </summary>
        /// <param name="context">Контекст выполнения конвейера.</param>
        /// <param name="block">Выполняемый блок проекта.</param>
        /// <param name="projectManager">Менеджер проекта.</param>
        public void Execute(PipelineContext context, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(context);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            // The check must run first because the drawing step reads Contours with the
            // null-forgiving operator.
            ValidateContext(context, block);

            int blue = projectManager.GetBlockParameter(block.Id, "Blue", 0);
            int green = projectManager.GetBlockParameter(block.Id, "Green", 255);
            int red = projectManager.GetBlockParameter(block.Id, "Red", 0);
            int thickness = projectManager.GetBlockParameter(block.Id, "Thickness", 2);

            // Stored values are clamped again to the ranges the properties window uses, so
            // out-of-range saved values still draw. For example, Green 300 becomes 255 and
            // Thickness 0 becomes 1.
            blue = Math.Clamp(blue, 0, 255);
            green = Math.Clamp(green, 0, 255);
            red = Math.Clamp(red, 0, 255);
            thickness = Math.Clamp(thickness, 1, 20);

            // Scalar order is blue, green, red, matching the BGR image, so the defaults give pure
            // green (0, 255, 0).
            var color = new Scalar(blue, green, red);
            var output = CreateColorImage(context.Image);

            try
            {
                ContourData contours = context.Contours!;

                // contourIdx -1 draws all contours, and a positive thickness draws outlines rather
                // than filled shapes.
                Cv2.DrawContours(
                    image: output,
                    contours: contours.Contours,
                    contourIdx: -1,
                    color: color,
                    thickness: thickness,
                    lineType: LineTypes.AntiAlias);

                context.ReplaceImage(output);
                // Clearing the local after the handoff keeps the finally block from disposing the
                // image the context now owns.
                output = null;
                // An empty contour set still replaces the image with the BGR copy and reports its
                // count.
                context.ResultText = $"Отрисовано контуров: {contours.Count}";
            }
            finally
            {
                output?.Dispose();
            }
        }

        /// <summary>
        /// Проверяет входные данные блока отрисовки контуров.
        /// </summary>
        /// <param name="context">Контекст выполнения конвейера.</param>
        /// <param name="block">Выполняемый блок проекта.</param>
        private static void ValidateContext(PipelineContext context, ProjectBlock block)
        {
            if (context.Image.Empty())
            {
                throw new InvalidOperationException($"Блок «{block.Name}» получил пустое изображение.");
            }

            if (context.Contours is null)
            {
                throw new InvalidOperationException(
                    $"Перед блоком «{block.Name}» должен быть выполнен блок FindContours.");
            }

            if (context.Contours.IsEmpty)
            {
                // Само отсутствие контуров не является ошибкой: изображение останется без изменений.
            }
        }

        /// <summary>
        /// Создаёт цветное BGR-изображение для рисования цветных линий контуров.
        /// </summary>
        /// <param name="source">Исходное изображение.</param>
        /// <returns>Новое цветное изображение BGR.</returns>
        private static Mat CreateColorImage(Mat source)
        {
            var output = new Mat();

            try
            {
                // Gray and BGRA input are converted so that colored lines keep their color; for
                // example, BGRA loses its alpha channel. Three-channel input is copied so the
                // source Mat is never drawn on.
                switch (source.Channels())
                {
                    case 1:
                        Cv2.CvtColor(source, output, ColorConversionCodes.GRAY2BGR);
                        break;

                    case 3:
                        source.CopyTo(output);
                        break;

                    case 4:
                        Cv2.CvtColor(source, output, ColorConversionCodes.BGRA2BGR);
                        break;

                    default:
                        throw new InvalidOperationException(
                            $"DrawContours поддерживает изображения с 1, 3 или 4 каналами. Текущее количество каналов: {source.Channels()}.");
                }

                return output;
            }
            catch
            {
                // The partly filled Mat is released before rethrowing, so callers get either a
                // finished image or an exception.
                output.Dispose();
                throw;
            }
        }
    }
}
