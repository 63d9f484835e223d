/*
 * Turns a block category into the Russian heading shown for it. Each known category gets a
 * two-digit number prefix, so sorting the headings as plain strings keeps them in the listed
 * order, 01 to 18.
 */
namespace OpenCVStudio_v0;

public static class BlockCategoryNames
{
    public static string GetName(BlockCategory category)
    {
        // Any value not listed, including an undefined numeric cast, falls back to the enum's
        // ToString. A category missing from this switch therefore shows its identifier or number
        // instead of throwing.
        return category switch
        {
            BlockCategory.InputOutput             => "01. Получение и вывод",
            BlockCategory.ColorChannels           => "02. Цвет и каналы",
            BlockCategory.ImageGeometry           => "03. Геометрия изображения",
            BlockCategory.Filtering               => "04. Фильтрация и шум",
            BlockCategory.GradientsEdges          => "05. Градиенты и границы",
            BlockCategory.Thresholding            => "06. Бинаризация",
            BlockCategory.Morphology              => "07. Морфология",
            BlockCategory.SingleImageMath         => "08. Арифметика одного изображения",
            BlockCategory.TwoImageMath            => "09. Арифметика двух изображений",
            BlockCategory.HistogramContrast       => "10. Гистограммы и контраст",
            BlockCategory.Statistics              => "11. Статистика",
            BlockCategory.Contours                => "12. Поиск контуров",
            BlockCategory.ContourGeometry         => "13. Геометрия контуров",
            BlockCategory.Segmentation            => "14. Сегментация",
            BlockCategory.Registration            => "15. Совмещение изображений",
            BlockCategory.GeometricTransforms     => "16. Матричные преобразования",
            BlockCategory.MultiImage              => "17. Несколько изображений",
            BlockCategory.Diagnostics             => "18. Диагностика",
            _                                     => category.ToString()
        };
    }
}
