using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Исполнитель блока Sqrt.
    ///
    /// Использует OpenCvSharp.Cv2.Sqrt для получения
    /// квадратного корня каждого элемента Mat.
    /// </summary>
    public sealed class SqrtExecutor : IImageBlockExecutor
    {
        public string BlockType => "Sqrt";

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
                    "В блок Sqrt передано пустое изображение.",
                    nameof(input));
            }

            var floatInput = new Mat();
            var floatResult = new Mat();
            var displayResult = new Mat();

            try
            {
                // Защита от переполнения для 8-битных и 16-битных изображений.
                input.ConvertTo(
                    floatInput,
                    MatType.CV_32F);

                Cv2.Sqrt(
                    floatInput,
                    floatResult);

                // Возвращаем изображение к типу входного Mat,
                // чтобы его могли корректно отобразить интерфейс
                // и последующие блоки конвейера.
                floatResult.ConvertTo(
                    displayResult,
                    input.Type());

                if (displayResult.Empty())
                {
                    throw new InvalidOperationException(
                        "Блок «" + block.Name + "» вернул пустое изображение.");
                }

                return displayResult;
            }
            catch
            {
                // Only on failure; on success displayResult belongs to the caller, while the float
                // intermediates are freed in finally either way.
                displayResult.Dispose();
                throw;
            }
            finally
            {
                floatInput.Dispose();
                floatResult.Dispose();
            }
        }
    }
}
