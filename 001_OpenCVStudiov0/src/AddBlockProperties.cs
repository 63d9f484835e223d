using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока Add.
/// </summary>
public sealed class AddBlockProperties
{
    public string FunctionName => "Cv2.Add";

    public string Description => "Складывает (добавляет) значения из одного входного изображения и второго. Если какие-либо пиксели переполняются, происходит заполнение 255.";

    public string InputDescription => "src1 — текущее изображение конвейера; src2 — второе входное изображение.";

    public string OutputDescription => "dst — результат поэлементного сложения source1 и source2 с насыщением до 255 для 8-битных изображений.";

    public string Requirements => "Для результата требуется как минимум 2 входных изображения.";

    public string Parameters => "Параметры отсутствуют.";

    public string InputCount => "2";

    public string MissingSecondImageBehavior => "Неявных высчитываний не будет; блок форматирует входное изображение.";
}
