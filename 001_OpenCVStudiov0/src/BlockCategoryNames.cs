using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Категория описания блока.
/// </summary>
public static class BlockCategoryNames
{
    /// <summary>
    /// Возвращает заголовок категории.
    /// </summary>
    public static string GetName(BlockCategory category)
    {
        // An unknown category throws, so every new BlockCategory value needs a title here before
        // FillTreeView can show it.
        return category switch
        {
            BlockCategory.Source => "Источники",
            BlockCategory.Geometry => "Геометрия",
            BlockCategory.Filtering => "Фильтрация",
            BlockCategory.Thresholding => "Пороговая обработка",
            BlockCategory.Morphology => "Морфология",
            BlockCategory.Edges => "Края и признаки",
            BlockCategory.ColorMaps => "Цветовые карты",
            BlockCategory.Contours => "Контуры",
            BlockCategory.Analysis => "Анализ",
            BlockCategory.Operation => "Операции над изображениями",
            BlockCategory.Output => "Выходы",
            BlockCategory.Grid => "Сетка изображений",
            _ => throw new ArgumentOutOfRangeException(nameof(category))
        };
    }
}
