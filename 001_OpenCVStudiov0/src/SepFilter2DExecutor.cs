/*
 * Filters the pipeline image with a separable kernel: a row of coefficients along x and a column
 * along y. Execute requires its Kernel parameter and throws when it is missing or unparsable
 * instead of using a default. It then checks the parsed kernel for empty vectors, total size,
 * non-finite coefficients, anchor range and X bias, wraps both vectors in Mats and calls
 * Cv2.SepFilter2D at the input's depth. The result is cloned so the caller owns it.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class SepFilter2DExecutor : IImageBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.SepFilter2D.Type;

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            if (input.Empty())
                throw new ArgumentException(
                    "Входное изображение пустое.");

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            var parameter = block.Parameters.FirstOrDefault(
                item =>
                    item.Name ==
                    nameof(SepFilter2DBlockProperties.Kernel));

            if (parameter == null)
                throw new InvalidOperationException(
                    "В блоке SepFilter2D отсутствуют параметры ядра.");

            // A false return throws, so a malformed kernel is never replaced by a default.
            if (!SepFilterKernel.TryParse(
                    parameter.Value,
                    out var kernel))
            {
                throw new InvalidOperationException(
                    "Параметры ядра SepFilter2D имеют неверный формат.");
            }

            // kernel! relies on TryParse having produced a kernel when it returned true; both
            // vectors need at least one coefficient.
            if (kernel!.KernelXValues.Count == 0 ||
                kernel.KernelYValues.Count == 0)
            {
                throw new InvalidOperationException(
                    "Ядра X и Y SepFilter2D не должны быть пустыми.");
            }

            // Counts are multiplied as long so the product cannot overflow int: 32 x 32 = 1024
            // passes, while 33 x 32 = 1056 throws.
            var totalElements =
                (long)kernel.KernelXValues.Count *
                kernel.KernelYValues.Count;

            if (totalElements > 1024)
            {
                throw new InvalidOperationException(
                    "Количество элементов каждого ядра " +
                    "не должно превышать 1024.");
            }

            // NaN and infinite coefficients in either vector are rejected before any Mat is built.
            foreach (var value in kernel.KernelXValues)
            {
                if (double.IsNaN(value) ||
                    double.IsInfinity(value))
                {
                    throw new InvalidOperationException(
                        "Все элементы ядра X должны быть конечными числами.");
                }
            }

            foreach (var value in kernel.KernelYValues)
            {
                if (double.IsNaN(value) ||
                    double.IsInfinity(value))
                {
                    throw new InvalidOperationException(
                        "Все элементы ядра Y должны быть конечными числами.");
                }
            }

            // A value of -1 asks OpenCV to use the kernel centre; any other value must index the
            // row kernel, so with five X coefficients -1 to 4 are valid.
            if (kernel.Anchor.X < -1 ||
                kernel.Anchor.X >= kernel.KernelXValues.Count)
            {
                throw new InvalidOperationException(
                    "Якорь ядра X должен быть равен -1 " +
                    "или находиться внутри массива коэффициентов.");
            }

            // The same rule applies to the column kernel and Anchor.Y.
            if (kernel.Anchor.Y < -1 ||
                kernel.Anchor.Y >= kernel.KernelYValues.Count)
            {
                throw new InvalidOperationException(
                    "Якорь ядра Y должен быть равен -1 " +
                    "или находиться внутри массива коэффициентов.");
            }

            // OpenCV не поддерживает отдельное смещение по оси X.

            if (kernel.Bias.X != 0.0)
            {
                throw new InvalidOperationException(
                    "SepFilter2D OpenCV не поддерживает ненулевое смещение по оси X. " +
                    "Используйте Bias.Y или нулевое значение Bias.X.");
            }

            // The output keeps the input depth, so 8-bit input gives 8-bit output with filtered
            // values saturated to 0..255.
            var outputDepth = input.Depth();

            // Преобразование матриц C# в OpenCvSharp Mat.
            // Ядро по X должно иметь форму 1×N,
            // ядро по Y — форму N×1.

            var kernelX = Mat.FromPixelData(
                1,
                kernel.KernelXValues.Count,
                MatType.CV_64FC1,
                kernel.KernelXValues.ToArray());

            var kernelY = Mat.FromPixelData(
                kernel.KernelYValues.Count,
                1,
                MatType.CV_64FC1,
                kernel.KernelYValues.ToArray());

            // using on the existing variables disposes both kernel Mats after filtering, also when
            // SepFilter2D throws.
            using (kernelX)
            using (kernelY)
            {
                var borderType =
                    OpenCvExpressionHelper.ToBorderType(
                        kernel.BorderMode);

                using var convolved = new Mat();

                // Bias.Y is OpenCV's delta, added to every filtered pixel; Anchor's X indexes the
                // row kernel and its Y the column kernel.
                Cv2.SepFilter2D(
                    input,
                    convolved,
                    outputDepth,
                    kernelX,
                    kernelY,
                    kernel.Anchor,
                    kernel.Bias.Y,
                    borderType);

                if (convolved.Empty())
                    throw new InvalidOperationException(
                        "SepFilter2D вернул пустое изображение.");

                // Cloned because convolved is disposed when the scope ends.
                return convolved.Clone();
            }
        }
    }
}
