/*
 * Holds the catalogue of block descriptors as one in-memory list. Each entry is built with an
 * object initialiser that keys it by a BlockTypes constant and sets its display name, description,
 * category, accepted and produced data types, and placement flags. The two-input operations
 * (AbsDiff, Add, AddWeighted, BitwiseAnd, BitwiseOr, BitwiseXor) declare InputType as Image |
 * Image2. The contour blocks take Contours, and ArcLength and BoundingRect output Passthrough
 * instead of Contours. All 25 entries are marked implemented. Only MaskImage and AlignImage
 * request a separate file, and OutputGrid is the one entry that can neither repeat nor move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace OpenCVStudio_v0;

public sealed partial class BlockLibraryController : IDisposable
{
    /// <summary>
    /// Описание блоков вкладки. Если блока нет в библиотеке, её нельзя будет добавить.
    /// </summary>
    private List<BlockDescriptor> blocks =
    [
        new BlockDescriptor
        {
            // Each entry gets its type from a BlockTypes constant and writes that constant's name
            // again as a separate DisplayName literal, so the two are kept in step by hand.
            // SourceImage takes and gives Image, may appear more than once and may be moved.
            // HasFileSelection is left at its default false here, as in every entry except
            // MaskImage and AlignImage. The entries that keep AllowMultiple false are OutputGrid,
            // Abs, AbsDiff, Add, AddWeighted, BitwiseAnd, BitwiseNot, BitwiseOr, BitwiseXor,
            // ArcLength and BoundingRect. The single-input AddScalar, by contrast, may appear more
            // than once.
            BlockType = BlockTypes.SourceImage,
            DisplayName = "SourceImage",
            Description = "Источник данных. Загружает выбранный файл в очередь и передаёт текущее изображение в конвейер.",
            Category = BlockCategory.Source,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.DropResizeToFit,
            DisplayName = "DropResizeToFit",
            Description = @"При перетягивании выбранного изображения:
a) Есть только изображение - оно масштабируется до выбранного размера
b) Есть маска изображения - изображения масштабируется до выбранного размера, а маска до выбранного размера изображения.",
            Category = BlockCategory.Geometry,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.OutputGrid,
            DisplayName = "OutputGrid",
            Description = @"Объединяет изображения в одно выходное представление.

Если нет изображения на одном из участков - оставляет пустым.
Если есть изображение на участке, но нет изображение на другом - масштабирует их в один размер.
Если изображений больше допустимого - перезаписывает существующие.",
            Category = BlockCategory.Grid,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = false
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.MaskImage,
            DisplayName = "MaskImage",
            Description = "Подгружает выбранное изображение маски для совместного использования.",
            Category = BlockCategory.Source,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true,
            HasFileSelection = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.SourceImage2,
            DisplayName = "SourceImage2",
            Description = "Второй источник данных. Загружает выбранный файл в очередь и передаёт текущее изображение в конвейер, не оказывая влияния на маску.",
            Category = BlockCategory.Source,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.SaveImage,
            DisplayName = "SaveImage",
            Description = "Сохраняет текущее изображение в файл. При наличии второго выхода входное изображение будет передано в неизменённом виде.",
            Category = BlockCategory.Output,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.Abs,
            DisplayName = "Abs",
            Description = "Вычисляет модуль значений входного изображения и сохраняет его в 8-битном формате.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AbsDiff,
            DisplayName = "AbsDiff",
            Description = "Вычисляет абсолютную разность между текущим изображением и вторым входным изображением для одного канала или каждого канала.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.Add,
            DisplayName = "Add",
            Description = "Поэлементно складывает изображение текущего конвейера и изображение второго входа. Если какие-либо пиксели переполняются, происходит заполнение 255.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AddScalar,
            DisplayName = "AddScalar",
            Description = "Добавляет указанное числовое значение к каждому пикселю текущего изображения и результат возвращает в текущий конвейер.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AddWeighted,
            DisplayName = "AddWeighted",
            Description = "Вычисляет взвешенную сумму текущего изображения и изображения второго входа. Пикселем входных изображений являются одинаковые участки.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseAnd,
            DisplayName = "BitwiseAnd",
            Description = "Вычисляет побитовое И между входным изображением и вторым входным изображением. Области отсутствуют; используются все 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseNot,
            DisplayName = "BitwiseNot",
            Description = "Вычисляет побитовое отрицание текущего изображения для всех 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseOr,
            DisplayName = "BitwiseOr",
            Description = "Вычисляет побитовое ИЛИ между текущим изображением и вторым входным изображением. Области отсутствуют; используются все 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BitwiseXor,
            DisplayName = "BitwiseXor",
            Description = "Вычисляет побитовое исключающее ИЛИ между текущим изображением и вторым входным изображением. Области отсутствуют; используются все 8 бит.",
            Category = BlockCategory.Operation,
            InputType = BlockDataType.Image | BlockDataType.Image2,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.Blur,
            DisplayName = "Blur",
            Description = "Применяет одно из четырёх размытий к текущему изображению: простое, Gaussian, Median или Bilateral. Тип и параметры выбираются в свойствах блока.",
            Category = BlockCategory.Filtering,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AdaptiveThreshold,
            DisplayName = "AdaptiveThreshold",
            Description = "Выполняет адаптивную бинаризацию текущего изображения с выбором метода и типа порога, размера локальной области и поправки C.",
            Category = BlockCategory.Thresholding,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AddBorder,
            DisplayName = "AddBorder",
            Description = "Добавляет поля вокруг текущего изображения. Размер верхнего, нижнего, левого и правого полей задаётся отдельно; способ заполнения доступен в основных настройках.",
            Category = BlockCategory.Geometry,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.AlignImage,
            DisplayName = "AlignImage",
            Description = "Перемещает пиксели изображения согласно .oning карте смещений. Подходит для сфер - сложение не будет странным",
            Category = BlockCategory.Geometry,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true,
            HasFileSelection = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.ApplyColorMap,
            DisplayName = "ApplyColorMap",
            Description = "Применяет выбранную цветовую карту к текущему изображению. Входное изображение при необходимости преобразуется в градации серого; результатом является цветовое BGR-изображение.",
            Category = BlockCategory.ColorMaps,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.ApproxPolyDP,
            DisplayName = "ApproxPolyDP",
            Description = "Аппроксимирует последовательности контуров многоугольниками в соответствии с настроенными параметрами и заменяет найденные контуры результатом аппроксимации.",
            Category = BlockCategory.Contours,
            InputType = BlockDataType.Contours,
            OutputType = BlockDataType.Contours,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.ArcLength,
            DisplayName = "ArcLength",
            Description = "Для каждого входного контура вычисляет длину дуги или периметр с настроенным параметром замкнутости контура. Результат сохраняется в ArcLengths и выводится в окно Log.",
            Category = BlockCategory.Contours,
            InputType = BlockDataType.Contours,
            OutputType = BlockDataType.Passthrough,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BilateralFilter,
            DisplayName = "BilateralFilter",
            Description = "Применяет билатеральный фильтр к текущему изображению. Позволяет настроить диаметр области, Sigma Color, Sigma Space и обработку границ. Поддерживаются изображения 1 и 3 каналов.",
            Category = BlockCategory.Filtering,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BoundingRect,
            DisplayName = "BoundingRect",
            Description = "Для каждого входного контура вычисляет обычный описанный прямоугольник, параллельный осям изображения. Контуры не изменяются; результат сохраняется в BoundingRects и выводится в окно Log.",
            Category = BlockCategory.Contours,
            InputType = BlockDataType.Contours,
            OutputType = BlockDataType.Passthrough,
            IsImplemented = true,
            AllowMultiple = false,
            CanMove = true
        },

        new BlockDescriptor
        {
            BlockType = BlockTypes.BoxFilter,
            DisplayName = "BoxFilter",
            Description = "Применяет прямоугольный фильтр к текущему изображению. Для каждого пикселя вычисляется сумма или среднее всех пикселей внутри прямоугольной области, настраиваемой через KernelWidth, KernelHeight и Normalize. Поддерживаются все режимы BorderMode: Default, Replicate, Reflect, Reflect101, Wrap и Constant.",
            Category = BlockCategory.Filtering,
            InputType = BlockDataType.Image,
            OutputType = BlockDataType.Image,
            IsImplemented = true,
            AllowMultiple = true,
            CanMove = true
        }
    ];
}
