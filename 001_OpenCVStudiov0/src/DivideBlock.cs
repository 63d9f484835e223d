using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class DivideBlockProperties
{
    public string FunctionName => "cv::divide";

    public string Description =>
        "Выполняет поэлементное деление двух изображений. " +
        "Каждый пиксель первого изображения делится на соответствующий " +
        "пиксель второго изображения.";

    public string InputDescription =>
        "Требуется два входа: делимое и делитель. Размеры и глубины " +
        "должны совпадать.";

    public string OutputDescription =>
        "Изображение такого же размера, каждый пиксель равен " +
        "(первый_пиксель / второй_пиксель).";

    public string Requirements =>
        "Оба изображения должны иметь одинаковую глубину и размер. " +
        "В проекте сейчас поддерживается только 8 бит.";

    public string Parameters =>
        "Дополнительных параметров нет. Масштаб всегда равен 1.";

    public string InputCount => "2";

    public string MissingSecondImageBehavior =>
        "Деление на невыбранное значение 1 недопустимо. " +
        "Вывод: ошибка при подключении второго входного контакта — деление невозможно.";
}

/// <summary>
/// Divides the first image by the second element by element with scale 1. Emptiness, size and depth
/// are checked before dividing.
/// </summary>
internal sealed class DivideExecutor
    : TwoImagePipelineBlockExecutorBase
{
    public override string BlockType =>
        DivideBlock.BlockType;

    public override void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        // The lambda receives both inputs and returns the result Mat.
        Execute(
            context,
            block,
            (
                first,
                second) =>
            {
                if (first.Empty())
                {
                    throw new InvalidOperationException(
                        "Пустой первый вход блока деления.");
                }

                if (second.Empty())
                {
                    throw new InvalidOperationException(
                        "Пустой второй вход блока деления.");
                }

                if (first.Size() != second.Size())
                {
                    throw new InvalidOperationException(
                        $"Размеры изображений отличаются: " +
                        $"первое {first.Width}x{first.Height}, " +
                        $"второе {second.Width}x{second.Height}. " +
                        "Изображения разного размера — операция невозможна.");
                }

                // Depths are compared before the 8-bit check, so the message can name both depths.
                if (first.Depth() != second.Depth())
                {
                    throw new NotSupportedException(
                        $"Глубины изображений отличаются: " +
                        $"первое {first.Depth()}, второе {second.Depth()}. " +
                        "OpenCVStudio пока поддерживает только 8 бит.");
                }

                if (first.Depth() != MatType.CV_8U)
                {
                    throw new NotSupportedException(
                        $"Поддерживается только 8 бит на канал. " +
                        $"Текущая глубина: {first.Depth()}.");
                }

                // On 8-bit data the quotient is rounded and saturated, and dividing by zero gives
                // 0. For example, 200 / 3 gives 67 and 200 / 0 gives 0.
                Mat output = new();

                // Цветное делится поканально.
                Cv2.Divide(first, second, output);

                return output;
            });
    }
}
