using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока AddWeighted.
/// </summary>
public sealed class AddWeightedBlockProperties
{
    public string FunctionName => "Cv2.AddWeighted";

    public string Description => "Вычисляет взвешенную сумму двух изображений по формуле result = Src1 * Alpha + Src2 * Beta + Gamma. Если какие-либо пиксели переполняются, происходит заполнение 255.";

    public string InputDescription => "src1 — текущее изображение конвейера; src2 — второе входное изображение.";

    public string OutputDescription => "dst — взвешенная сумма изображений с насыщением до 255 для 8-битных изображений.";

    public string Requirements => "Для результата требуется как минимум 2 входных изображения.";

    public string Parameters => "Параметры отсутствуют.";

    public string InputCount => "2";

    public string MissingSecondImageBehavior => "Неявных высчитываний не будет; блок форматирует входное изображение.";
}
