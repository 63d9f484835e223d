using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока AbsDiff.
/// </summary>
public sealed class AbsDiffBlockProperties
{
    public string FunctionName => "Cv2.AbsDiff";

    public string Description => "Вычисляет абсолютную разность между текущим изображением и вторым входным изображением для одного канала или каждого канала.";

    public string InputDescription => "src1 — текущее изображение конвейера; src2 — второе входное изображение.";

    public string OutputDescription => "dst — попиксельная абсолютная разность. Насыщение выполняется до диапазона 0..255.";

    public string Requirements => "Для результата требуется как минимум 2 входных изображения.";

    public string Parameters => "Параметры отсутствуют.";

    public string InputCount => "2";

    public string MissingSecondImageBehavior => "Неявных высчитываний не будет; блок форматирует входное изображение.";
}
