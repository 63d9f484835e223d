using OpenCvSharp;
using Size = OpenCvSharp.Size;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Выполняет морфологическое расширение изображения.
    /// Dilation sets each pixel to the maximum under the kernel, which grows bright regions.
    /// </summary>
    public sealed partial class DilateExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// Возвращает тип обрабатываемого блока.
        /// </summary>
        public string BlockType => "Dilate";

        /// <summary>
        /// Выполняет расширение входного изображения структурным элементом с размерами из параметров блока.
        /// </summary>
        /// <param name="input">Входное изображение.</param>
        /// <param name="block">Выполняемый блок проекта.</param>
        /// <param name="projectManager">Менеджер проекта для чтения параметров блока.</param>
        /// <returns>Новое изображение с расширенными светлыми областями.</returns>
        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            // An empty matrix is rejected here so that Dilate is never called without data.
            if (input.Empty())
            {
                throw new ArgumentException("В блок расширения передано пустое изображение.", nameof(input));
            }

            // Parameters are read on every run instead of being cached, so edits in the property
            // grid apply on the next execution.
            int kernelWidth = projectManager.GetBlockParameter(block.Id, "KernelWidth", 3);
            int kernelHeight = projectManager.GetBlockParameter(block.Id, "KernelHeight", 3);
            int iterations = projectManager.GetBlockParameter(block.Id, "Iterations", 1);
            MorphologyKernelShape kernelShape = projectManager.GetBlockParameter(block.Id, "KernelShape", MorphologyKernelShape.Rectangle);

            // Values stored by other means are not clamped here; an out-of-range value stops the
            // run with the block name in the message.
            ValidateParameters(kernelWidth, kernelHeight, iterations, block);

            MorphShapes morphShape = ConvertKernelShape(kernelShape);
            // The anchor (-1, -1) puts it at the kernel centre; for even sizes, such as 4×4, the
            // centre is at (2, 2).
            using var kernel = Cv2.GetStructuringElement(morphShape, new Size(kernelWidth, kernelHeight), new Point(-1, -1));

            var result = new Mat();

            try
            {
                // Reflect101 mirrors the edge without repeating the border pixel, so bright pixels
                // at the edge do not grow more than those inside.
                Cv2.Dilate(
                    src: input,
                    dst: result,
                    element: kernel,
                    anchor: new Point(-1, -1),
                    iterations: iterations,
                    borderType: BorderTypes.Reflect101);

                // The result is only returned when it holds data, so the next block always gets an
                // image.
                if (result.Empty())
                {
                    throw new InvalidOperationException($"Блок «{block.Name}» вернул пустое изображение.");
                }

                return result;
            }
            catch
            {
                // The caller takes ownership only on success; on any failure the half-built result
                // is released here and the exception is passed on.
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Выполняет краткую проверку параметров операции перед обработкой.
        /// </summary>
        /// <param name="kernelWidth">Ширина структурного элемента.</param>
        /// <param name="kernelHeight">Высота структурного элемента.</param>
        /// <param name="iterations">Количество выполнений операции.</param>
        /// <param name="block">Обрабатываемый блок проекта.</param>
        private static void ValidateParameters(int kernelWidth, int kernelHeight, int iterations, ProjectBlock block)
        {
            // These limits are the same as the property-grid clamps, 1–999 for the kernel and
            // 1–100 for iterations.
            if (kernelWidth < 1)
            {
                throw new InvalidOperationException($"Блок «{block.Name}»: ширина ядра должна быть не меньше 1.");
            }

            if (kernelHeight < 1)
            {
                throw new InvalidOperationException($"Блок «{block.Name}»: высота ядра должна быть не меньше 1.");
            }

            if (kernelWidth > 999)
            {
                throw new InvalidOperationException($"Блок «{block.Name}»: ширина ядра не должна превышать 999.");
            }

            if (kernelHeight > 999)
            {
                throw new InvalidOperationException($"Блок «{block.Name}»: высота ядра не должна превышать 999.");
            }

            if (iterations < 1)
            {
                throw new InvalidOperationException($"Блок «{block.Name}»: количество итераций должно быть не меньше 1.");
            }

            if (iterations > 100)
            {
                throw new InvalidOperationException($"Блок «{block.Name}»: количество итераций не должно превышать 100.");
            }
        }

        /// <summary>
        /// Преобразует параметр формы ядра из структуры проекта в тип OpenCV.
        /// </summary>
        /// <param name="kernelShape">Форма структурного элемента.</param>
        /// <returns>Соответствующее значение OpenCV.</returns>
        private static MorphShapes ConvertKernelShape(MorphologyKernelShape kernelShape)
        {
            // Every enum value must be listed here; a new shape with no case throws during
            // execution.
            return kernelShape switch
            {
                MorphologyKernelShape.Rectangle => MorphShapes.Rect,
                MorphologyKernelShape.Ellipse => MorphShapes.Ellipse,
                MorphologyKernelShape.Cross => MorphShapes.Cross,
                _ => throw new ArgumentOutOfRangeException(nameof(kernelShape), kernelShape, "Неизвестная форма ядра.")
            };
        }
    }
}
