using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Выполняет деление каждого пикселя входного изображения на заданный коэффициент.
    /// </summary>
    public sealed class DivideScalarExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// Возвращает тип блока, который обслуживает данный исполнитель.
        /// </summary>
        public string BlockType => "DivideScalar";

        /// <summary>
        /// Применяет деление к входному изображению.
        /// </summary>
        /// <param name="input">Входное изображение.</param>
        /// <param name="block">Выполняемый блок проекта.</param>
        /// <param name="projectManager">Менеджер проекта.</param>
        /// <returns>Новое изображение после обработки.</returns>
        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
            {
                throw new ArgumentException("В блок DivideScalar передано пустое изображение.", nameof(input));
            }

            double scale = projectManager.GetBlockParameter(block.Id, "Scale", 1.0);

            // NaN, infinity and non-positive values are rejected here because the stored value may
            // come from outside the grid's clamps.
            if (double.IsNaN(scale) || double.IsInfinity(scale) || scale <= 0)
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}»: коэффициент деления должен быть больше 0.");
            }

            var result = new Mat();

            try
            {
                // Results saturate to the input type; for example, an 8-bit pixel of 200 divided
                // by 0.5 gives 255, not 400.
                Cv2.Divide(input, Scalar.All(scale), result);

                if (result.Empty())
                {
                    throw new InvalidOperationException($"Блок «{block.Name}» вернул пустое изображение.");
                }

                return result;
            }
            catch
            {
                // The result is released only on failure; on success the caller owns it.
                result.Dispose();
                throw;
            }
        }
    }
}
