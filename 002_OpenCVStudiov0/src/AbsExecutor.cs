using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Блок OpenCV Cv2.Abs.
    ///
    /// Операция работает в однопотоковом режиме:
    /// дополнительное изображение не требуется.
    ///
    /// В отличие от Absdiff, Abs не принимает второе изображение.
    /// Под выражением Cv2.Abs(Mat) понимается Cv2.ConvertScaleAbs с параметрами
    /// scale = 1 и offset = 0: модули пикселей сохраняются в диапазоне 0..255
    /// и преобразуются в 8-битный формат.
    /// </summary>
    public sealed partial class AbsExecutor : IImageBlockExecutor
    {
        public string BlockType => "Abs";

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
                throw new ArgumentException(
                    "В блок Abs передано пустое изображение.",
                    nameof(input));
            }

            Mat output = new Mat();

            try
            {
                // With scale 1 and offset 0 the result is saturated to 8 bits. A value of -300
                // becomes 255 and -20 becomes 20.
                Cv2.ConvertScaleAbs(input, output);

                if (output.Empty())
                {
                    throw new InvalidOperationException(
                        $"Блок «{block.Name}» вернул пустое изображение.");
                }

                return output;
            }
            catch
            {
                output.Dispose();
                throw;
            }
        }
    }
}
