using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Applies Cv2.Sqrt element-wise to the input with no parameters.
    /// </summary>
    public sealed class SqrtExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.Sqrt.Type;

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

            // Блок использует функцию
            // Cv2.Sqrt(InputArray src, OutputArray dst) из OpenCvSharp.

            using var result = new Mat();

            // OpenCV's Sqrt works on floating-point matrices, so the input is converted first and
            // the result converted back to the input's type.
            input.ConvertTo(result, MatType.CV_32F);
            Cv2.Sqrt(result, result);
            result.ConvertTo(result, input.Type());

            if (result.Empty())
                throw new InvalidOperationException(
                    "Операция Sqrt вернула пустое изображение.");

            return result.Clone();
        }
    }
}
