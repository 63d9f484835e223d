using System.ComponentModel;
using System.Drawing.Design;

namespace OpenCVStudio_v0;

/// <summary>
/// Read-only документация блока BitwiseOr.
/// </summary>
public sealed class BitwiseOrBlockProperties
{
    public string FunctionName => "Cv2.BitwiseOr";

    public string Description => "Вычисляет побитовое ИЛИ между текущим изображением и вторым входным изображением. Используются все восемь битовых плоскостей; область отсутствует.";

    public string InputDescription => "src1 — текущее изображение конвейера; src2 — второе входное изображение.";

    public string OutputDescription => "dst — результат побитовой операции.";

    public string Requirements => "Для результата требуется как минимум 2 входных изображения.";

    public string Parameters => "Параметры отсутствуют.";

    public string InputCount => "2";

    public string MissingSecondImageBehavior => "Неявных высчитываний не будет; блок форматирует входное изображение.";
}
