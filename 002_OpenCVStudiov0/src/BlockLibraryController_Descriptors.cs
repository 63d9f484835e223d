/*
 * Fills the controller's catalog, one method per group of blocks. Each method calls RegisterBlock
 * with named arguments for the type key, display name, tooltip description, category, input and
 * output data kinds, and the behavior flags. CreateBlockLibrary calls these methods and then sorts
 * by category and display name, so what the tree shows depends on those values, not on the order
 * of calls here. The flags steer the controller: isImplemented decides whether a block can be
 * added, allowMultiple limits a block to one instance, canMove and the source slot affect
 * reordering and insert position, and hasFileSelection shows the file button and seeds
 * ImageRelativePath.
 */
namespace OpenCVStudio_v0;

/// <summary>
/// Содержит регистрацию блоков по категориям.
/// </summary>
public sealed partial class BlockLibraryController
{
    /// <summary>
    /// Регистрирует блоки ввода и сохранения изображений.
    /// </summary>
    private void RegisterInputOutputBlocks()
    {
        // The main image source. allowMultiple false makes ValidateBlockCanBeAdded refuse a second
        // one. canMove false disables its move buttons and makes CanMoveBlock refuse it. The Main
        // slot makes AddBlock request insert index 0. hasFileSelection gives it a file button and
        // an empty ImageRelativePath, and SelectSourceImage saves its chosen image under the name
        // main_source.
        RegisterBlock(
            blockType: "ImageSource",
            displayName: "Исходное изображение",
            description: "Cv2.ImRead: загружает изображение из файла проекта.",
            category: BlockCategory.InputOutput,
            inputType: BlockDataType.None,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: false,
            canMove: false,
            hasFileSelection: true,
            sourceSlot: SourceImageSlot.Main);

        // The Second slot makes AddBlock request insert index 1 and requires a Main-slot block to
        // exist already. Unlike the main source it can be added more than once and can be moved.
        // Its chosen image is saved under second_source.
        RegisterBlock(
            blockType: "SecondImageSource",
            displayName: "Второе изображение",
            description: "Cv2.ImRead: загружает второе изображение для операций с двумя изображениями.",
            category: BlockCategory.InputOutput,
            inputType: BlockDataType.None,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: true,
            sourceSlot: SourceImageSlot.Second);

        // Takes an Image and passes an Image on, with no file button. AddDefaultParameters gives
        // it the relative FilePath result.png and an integer JpegQuality of 95, not an
        // ImageRelativePath.
        RegisterBlock(
            blockType: "ImageSave",
            displayName: "Сохранение изображения",
            description: "Cv2.ImWrite: сохраняет изображение pipeline в файл.",
            category: BlockCategory.InputOutput,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки работы с цветовыми каналами и палитрой.
    /// </summary>
    private void RegisterColorChannelBlocks()
    {
        // Narrows an Image to a GrayImage. Every flag except isImplemented equals a RegisterBlock
        // default, so isImplemented true is the only flag that changes behavior: it makes the
        // block addable and draws it in normal color. New instances start with ColorSpace BGR and
        // Channel 0.
        RegisterBlock(
            blockType: "ColorChannel",
            displayName: "Цветовой канал",
            description: "Cv2.ExtractChannel: извлекает выбранный канал изображения.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Declared as Image to Image. The only parameter AddDefaultParameters gives it is
        // ConversionMode, set to BgrToGray.
        RegisterBlock(
            blockType: "CvtColor",
            displayName: "Преобразование цвета",
            description: "Cv2.CvtColor: преобразует цветовые пространства BGR, Gray, HSV, HLS, Lab и YCrCb.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // New instances start with Pattern RGGB and Algorithm EdgeAware. The type key must match
        // the case in AddDefaultParameters exactly, because that switch is case-sensitive.
        RegisterBlock(
            blockType: "Demosaicing",
            displayName: "Преобразование Bayer",
            description: "Cv2.Demosaicing: преобразует Bayer-изображение камеры в цветное.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Like ColorChannel it outputs a GrayImage, but it is a separate entry with its own type
        // key. Its only default is an integer ChannelIndex of 0.
        RegisterBlock(
            blockType: "ExtractChannel",
            displayName: "Извлечение канала",
            description: "Cv2.ExtractChannel: извлекает один канал изображения.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // The only entry in this group that takes an ImageCollection as input. Its case in
        // AddDefaultParameters is empty, so a new instance starts with no parameters.
        RegisterBlock(
            blockType: "MergeChannels",
            displayName: "Объединение каналов",
            description: "Cv2.Merge: объединяет несколько каналов в одно изображение.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.ImageCollection,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Image to Image. New instances get three integer parameters, Channel0, Channel1 and
        // Channel2, set to 2, 1 and 0.
        RegisterBlock(
            blockType: "MixChannels",
            displayName: "Перестановка каналов",
            description: "Cv2.MixChannels: копирует и переставляет каналы изображения.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Declares a GrayImage input and a full Image output, the reverse of ColorChannel. Its
        // only default is ColorMap Jet.
        RegisterBlock(
            blockType: "ApplyColorMap",
            displayName: "Псевдоцвет",
            description: "Cv2.ApplyColorMap: преобразует изображение яркости в цветовую карту.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts in Identity mode with a double Gamma of 1.0 and an integer Threshold of 128.
        // Within ColorChannels it is sorted by its display name.
        RegisterBlock(
            blockType: "Lut",
            displayName: "Таблица LUT",
            description: "Cv2.LUT: выполняет преобразование значений пикселей по таблице.",
            category: BlockCategory.ColorChannels,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки изменения геометрии изображения.
    /// </summary>
    private void RegisterImageGeometryBlocks()
    {
        // Starts in ScalePercent mode at 100.0 percent, with the aspect ratio kept and Area
        // interpolation. Integer Width and Height defaults of 640 and 480 are stored alongside.
        RegisterBlock(
            blockType: "Resize",
            displayName: "Изменение размера",
            description: "Cv2.Resize: изменяет ширину и высоту изображения.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Defaults to a 640 by 480 rectangle at X 0, Y 0 with ClampToImage true. The coordinates
        // and sizes are stored as integers.
        RegisterBlock(
            blockType: "Crop",
            displayName: "Обрезка ROI",
            description: "ROI: извлекает прямоугольную область изображения.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Image to Image in ImageGeometry. Its one default parameter is Mode, set to Horizontal.
        RegisterBlock(
            blockType: "Flip",
            displayName: "Отражение",
            description: "Cv2.Flip: отражает изображение по выбранной оси.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // AddDefaultParameters seeds Angle 0.0, Scale 1.0, ExpandCanvas true, Linear interpolation
        // and a Constant border with value 0.0.
        RegisterBlock(
            blockType: "Rotate",
            displayName: "Поворот на 90 градусов",
            description: "Cv2.Rotate: выполняет поворот изображения на 90, 180 или 270 градусов.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Its case in AddDefaultParameters is empty, so it is added with no parameters and its
        // property panel starts empty.
        RegisterBlock(
            blockType: "Transpose",
            displayName: "Транспонирование",
            description: "Cv2.Transpose: меняет строки и столбцы изображения местами.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Defaults to 10 pixels on each side, with BorderTypeMode Constant and an integer Value of
        // 0. AddBorder below uses 50 pixels and RotateBorderMode with a double BorderValue.
        RegisterBlock(
            blockType: "CopyMakeBorder",
            displayName: "Добавление рамки",
            description: "Cv2.CopyMakeBorder: добавляет рамку вокруг изображения.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with a center of 100.0, 100.0 stored as doubles and a 100 by 100 size stored as
        // integers.
        RegisterBlock(
            blockType: "GetRectSubPix",
            displayName: "Субпиксельный ROI",
            description: "Cv2.GetRectSubPix: извлекает область с субпиксельной точностью.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts at one level with Reflect101 borders, the same two defaults PyrUp gets.
        RegisterBlock(
            blockType: "PyrDown",
            displayName: "Уменьшение пирамиды",
            description: "Cv2.PyrDown: уменьшает изображение с предварительным сглаживанием.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Shares its category, data types and flags with PyrDown. At catalog level the two differ
        // only in type key, names and description.
        RegisterBlock(
            blockType: "PyrUp",
            displayName: "Увеличение пирамиды",
            description: "Cv2.PyrUp: увеличивает изображение с восстановлением масштаба.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Filed under ImageGeometry, so the tree shows it in that group. AddDefaultParameters
        // gives it Alpha 1.0 and Beta 0.0 as doubles.
        RegisterBlock(
            blockType: "ConvertScaleAbs",
            displayName: "Масштаб яркости",
            description: "Cv2.ConvertScaleAbs: применяет коэффициенты alpha и beta к изображению.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with integer shifts of 0 on both axes, ExpandCanvas false, Linear interpolation
        // and a Constant border of 0.0.
        RegisterBlock(
            blockType: "Translate",
            displayName: "Сдвиг",
            description: "Cv2.WarpAffine: выполняет сдвиг изображения по X и Y.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Sorted by display name within ImageGeometry like the other entries. Its defaults are 50
        // pixels per side with a Constant border of 0.0.
        RegisterBlock(
            blockType: "AddBorder",
            displayName: "Добавление полей",
            description: "Cv2.CopyMakeBorder: добавляет поля вокруг изображения.",
            category: BlockCategory.ImageGeometry,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки фильтрации и сглаживания.
    /// </summary>
    private void RegisterFilteringBlocks()
    {
        // One entry that stands for several smoothing calls. AddDefaultParameters starts it with
        // BlurType Gaussian, a 5 by 5 kernel and SigmaX 0.0.
        RegisterBlock(
            blockType: "Blur",
            displayName: "Размытие",
            description: "Cv2.Blur / GaussianBlur / MedianBlur / BilateralFilter: выполняет сглаживание изображения.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with a normalized 3 by 3 kernel and BoxFilterBorderMode Default, a different
        // border enum from the RotateBorderMode used by most filters.
        RegisterBlock(
            blockType: "BoxFilter",
            displayName: "Блочный фильтр",
            description: "Cv2.BoxFilter: выполняет фильтрацию прямоугольным ядром.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // A separate entry from Blur. It starts with a 5 by 5 kernel, both sigmas at 0.0 and
        // Reflect101 borders.
        RegisterBlock(
            blockType: "GaussianBlur",
            displayName: "Гауссово размытие",
            description: "Cv2.GaussianBlur: выполняет сглаживание гауссовым фильтром.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Its only default is an integer KernelSize of 5.
        RegisterBlock(
            blockType: "MedianBlur",
            displayName: "Медианное размытие",
            description: "Cv2.MedianBlur: удаляет импульсный шум с сохранением границ.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with an integer Diameter of 9, SigmaColor and SigmaSpace of 75.0, and Reflect101
        // borders.
        RegisterBlock(
            blockType: "BilateralFilter",
            displayName: "Двусторонний фильтр",
            description: "Cv2.BilateralFilter: подавляет шум с сохранением контуров.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Its kernel choice starts at the Identity value of Filter2DKernel.
        RegisterBlock(
            blockType: "Filter2D",
            displayName: "Произвольная свёртка",
            description: "Cv2.Filter2D: применяет пользовательское ядро свёртки.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Uses its own SepFilterKernel enum for the kernel choice, starting at Identity.
        RegisterBlock(
            blockType: "SepFilter2D",
            displayName: "Разделимая свёртка",
            description: "Cv2.SepFilter2D: выполняет свёртку раздельными ядрами X и Y.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // At catalog level it differs from the Colored variant below only in type key, names and
        // description. The type key is what AddDefaultParameters matches on.
        RegisterBlock(
            blockType: "FastNlMeansDenoising",
            displayName: "Подавление шума NLM",
            description: "Cv2.FastNlMeansDenoising: удаляет шум методом Non-Local Means.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // H and HColor default to the float 10.0f, while TemplateWindowSize 7 and SearchWindowSize
        // 21 are integers, so the stored values keep those types.
        RegisterBlock(
            blockType: "FastNlMeansDenoisingColored",
            displayName: "Цветное подавление шума NLM",
            description: "Cv2.FastNlMeansDenoisingColored: удаляет шум в цветном изображении.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with SpatialRadius 10.0, ColorRadius 20.0, MaxLevel 1, MaxIterations 5 and
        // Epsilon 1.0.
        RegisterBlock(
            blockType: "PyrMeanShiftFiltering",
            displayName: "Mean Shift фильтрация",
            description: "Cv2.PyrMeanShiftFiltering: сглаживает цветовые области с сохранением границ.",
            category: BlockCategory.Filtering,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки градиентов и края.
    /// </summary>
    private void RegisterGradientBlocks()
    {
        // GrayImage in and out. It starts with Direction Both, KernelSize 3, Scale 1.0, Delta 0.0,
        // ConvertToGray true and Reflect101 borders.
        RegisterBlock(
            blockType: "Sobel",
            displayName: "Градиент Sobel",
            description: "Cv2.Sobel: вычисляет производную изображения по X или Y.",
            category: BlockCategory.GradientsEdges,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Gets the same defaults as Sobel except KernelSize, which is not seeded for this type.
        RegisterBlock(
            blockType: "Scharr",
            displayName: "Градиент Scharr",
            description: "Cv2.Scharr: вычисляет более точный градиент 3×3 по X или Y.",
            category: BlockCategory.GradientsEdges,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with KernelSize 3, Scale 1.0, Delta 0.0, ConvertToGray true and Reflect101
        // borders.
        RegisterBlock(
            blockType: "Laplacian",
            displayName: "Лапласиан",
            description: "Cv2.Laplacian: выделяет резкие изменения яркости изображения.",
            category: BlockCategory.GradientsEdges,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Turns a GrayImage into a BinaryMask, the kind that the morphology entries and
        // FindContours declare as input. It starts at thresholds 50.0 and 150.0, aperture 3 and
        // L2Gradient false.
        RegisterBlock(
            blockType: "Canny",
            displayName: "Границы Canny",
            description: "Cv2.Canny: обнаруживает границы объектов и создаёт бинарную карту.",
            category: BlockCategory.GradientsEdges,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Declares TwoImages as input. Its defaults are Direction Both, KernelSize 3, blur on with
        // BlurSize 3, and Scale 1.0.
        RegisterBlock(
            blockType: "Magnitude",
            displayName: "Модуль градиента",
            description: "Cv2.Magnitude: вычисляет длину вектора градиента из X и Y компонентов.",
            category: BlockCategory.GradientsEdges,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Declares a single Image as input. It starts with KernelSize 3, blur on with BlurSize 3,
        // Scale 1.0 and AngleInDegrees true.
        RegisterBlock(
            blockType: "Phase",
            displayName: "Направление градиента",
            description: "Cv2.Phase: вычисляет направление градиента по компонентам X и Y.",
            category: BlockCategory.GradientsEdges,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки бинаризации и сравнения.
    /// </summary>
    private void RegisterThresholdBlocks()
    {
        // GrayImage to BinaryMask. It starts with an integer ThresholdValue of 128, an integer
        // MaxValue of 255 and ThresholdType Binary.
        RegisterBlock(
            blockType: "SimpleThreshold",
            displayName: "Простой порог",
            description: "Cv2.Threshold: выполняет бинаризацию изображения с обычным, Otsu или Triangle порогом.",
            category: BlockCategory.Thresholding,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with the Gaussian method, the Binary type, MaxValue 255.0 as a double, an integer
        // BlockSize of 11 and C 2.0.
        RegisterBlock(
            blockType: "AdaptiveThreshold",
            displayName: "Адаптивный порог",
            description: "Cv2.AdaptiveThreshold: выполняет локальную бинаризацию по участкам изображения.",
            category: BlockCategory.Thresholding,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Accepts any Image. Its defaults are eight doubles: Lower0 to Lower3 at 0.0 and Upper0 to
        // Upper3 at 255.0.
        RegisterBlock(
            blockType: "InRange",
            displayName: "Диапазон значений",
            description: "Cv2.InRange: выделяет пиксели заданного диапазона цвета или яркости.",
            category: BlockCategory.Thresholding,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Image to BinaryMask. It starts with Operation Greater and Value 128.0.
        RegisterBlock(
            blockType: "CompareScalar",
            displayName: "Сравнение с числом",
            description: "Cv2.Compare: сравнивает каждый пиксель изображения с заданным значением.",
            category: BlockCategory.Thresholding,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Mask to mask with no parameters. Invert in SingleImageMath is a separate entry that
        // declares Image on both sides.
        RegisterBlock(
            blockType: "BitwiseNot",
            displayName: "Инверсия маски",
            description: "Cv2.BitwiseNot: инвертирует значения бинарной маски.",
            category: BlockCategory.Thresholding,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки морфологии бинарных масок.
    /// </summary>
    private void RegisterMorphologyBlocks()
    {
        // The general morphology entry. It starts with Operation Open, a 3 by 3 Rectangle kernel
        // and one iteration, the same values MorphologyOpen gets.
        RegisterBlock(
            blockType: "Morphology",
            displayName: "Морфология",
            description: "Cv2.MorphologyEx: выполняет морфологические операции Open, Close, Gradient, TopHat и BlackHat.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with a 3 by 3 Rectangle kernel and one iteration, as Dilate does.
        RegisterBlock(
            blockType: "Erode",
            displayName: "Эрозия",
            description: "Cv2.Erode: уменьшает белые области бинарной маски.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Matches Erode in data types, flags and defaults. Only the type key, names and
        // description differ.
        RegisterBlock(
            blockType: "Dilate",
            displayName: "Расширение",
            description: "Cv2.Dilate: расширяет белые области бинарной маски.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // A variant with the operation chosen in advance. AddDefaultParameters stores Operation
        // Open for it along with the kernel and iteration defaults.
        RegisterBlock(
            blockType: "MorphologyOpen",
            displayName: "Морфологическое открытие",
            description: "Cv2.MorphologyEx: удаляет мелкие объекты и шум бинарной маски.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Stores Operation Close, plus a 3 by 3 Rectangle kernel and one iteration.
        RegisterBlock(
            blockType: "MorphologyClose",
            displayName: "Морфологическое закрытие",
            description: "Cv2.MorphologyEx: заполняет разрывы и небольшие отверстия.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Stores Operation Gradient with the same kernel and iteration defaults as the other
        // fixed-operation variants.
        RegisterBlock(
            blockType: "MorphologyGradient",
            displayName: "Морфологическая граница",
            description: "Cv2.MorphologyEx: вычисляет границу объекта разностью Dilate и Erode.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Mask to mask. Its only default is Algorithm ZhangSuen.
        RegisterBlock(
            blockType: "Thinning",
            displayName: "Скелетизация",
            description: "CvXImgProc.Thinning: формирует однопиксельный скелет объекта.",
            category: BlockCategory.Morphology,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки выполнения арифметических операций с одним изображением или скаляром.
    /// </summary>
    private void RegisterSingleImageMathBlocks()
    {
        // Image to Image in SingleImageMath. It starts with a double Value of 0.0.
        RegisterBlock(
            blockType: "AddScalar",
            displayName: "Прибавить значение",
            description: "Cv2.Add: добавляет заданное значение к пикселям изображения.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with Value 0.0, the same parameter name that AddScalar uses.
        RegisterBlock(
            blockType: "SubtractScalar",
            displayName: "Вычесть значение",
            description: "Cv2.Subtract: вычитает заданное значение из пикселей изображения.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with a double Scale of 1.0.
        RegisterBlock(
            blockType: "MultiplyScalar",
            displayName: "Умножить на коэффициент",
            description: "Cv2.Multiply: умножает значения пикселей на коэффициент.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with Scale 1.0, the same parameter name MultiplyScalar uses for its factor.
        RegisterBlock(
            blockType: "DivideScalar",
            displayName: "Разделить на коэффициент",
            description: "Cv2.Divide: делит значения пикселей на коэффициент.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with a double Power of 1.0.
        RegisterBlock(
            blockType: "Pow",
            displayName: "Возведение в степень",
            description: "Cv2.Pow: возводит значения пикселей изображения в степень.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Its case in AddDefaultParameters is empty, so it has no parameters.
        RegisterBlock(
            blockType: "Sqrt",
            displayName: "Квадратный корень",
            description: "Cv2.Sqrt: вычисляет квадратный корень значений пикселей.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Has no parameters either, because its case in AddDefaultParameters is empty.
        RegisterBlock(
            blockType: "Abs",
            displayName: "Абсолютное значение",
            description: "Cv2.Abs: вычисляет абсолютные значения элементов изображения.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // No parameters. It is filed under SingleImageMath, separately from BitwiseNot under
        // Thresholding.
        RegisterBlock(
            blockType: "Invert",
            displayName: "Инверсия",
            description: "Cv2.BitwiseNot: инвертирует значения пикселей изображения.",
            category: BlockCategory.SingleImageMath,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки выполнения арифметических операций и смешивания между двумя изображениями.
    /// </summary>
    private void RegisterTwoImageMathBlocks()
    {
        // TwoImages in, Image out. Its case in AddDefaultParameters is empty, so a new instance
        // starts with no parameters.
        RegisterBlock(
            blockType: "Add",
            displayName: "Сложение изображений",
            description: "Cv2.Add: выполняет поэлементное сложение двух изображений.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Same data types and flags as Add, and likewise no parameters.
        RegisterBlock(
            blockType: "Subtract",
            displayName: "Вычитание изображений",
            description: "Cv2.Subtract: вычитает второе изображение из первого.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // TwoImages to Image with no seeded parameters.
        RegisterBlock(
            blockType: "Multiply",
            displayName: "Умножение изображений",
            description: "Cv2.Multiply: выполняет поэлементное умножение изображений.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // TwoImages to Image with no seeded parameters.
        RegisterBlock(
            blockType: "Divide",
            displayName: "Деление изображений",
            description: "Cv2.Divide: выполняет поэлементное деление изображений.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // TwoImages to Image. Within TwoImageMath it sorts by display name like the other entries.
        RegisterBlock(
            blockType: "AbsDiff",
            displayName: "Абсолютная разница",
            description: "Cv2.AbsDiff: вычисляет абсолютную разницу двух изображений.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Outputs a BinaryMask instead of an Image, as BitwiseOr and BitwiseXor do. It has no
        // parameters.
        RegisterBlock(
            blockType: "BitwiseAnd",
            displayName: "Логическое AND",
            description: "Cv2.BitwiseAnd: выполняет пересечение двух бинарных масок.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // TwoImages to BinaryMask with no parameters.
        RegisterBlock(
            blockType: "BitwiseOr",
            displayName: "Логическое OR",
            description: "Cv2.BitwiseOr: выполняет объединение двух бинарных масок.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // TwoImages to BinaryMask with no parameters.
        RegisterBlock(
            blockType: "BitwiseXor",
            displayName: "Логическое XOR",
            description: "Cv2.BitwiseXor: выполняет исключающее объединение масок.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.BinaryMask,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Its case in AddDefaultParameters is empty, so no weights are seeded when the block is
        // added.
        RegisterBlock(
            blockType: "AddWeighted",
            displayName: "Смешивание изображений",
            description: "Cv2.AddWeighted: смешивает два изображения с заданными весами.",
            category: BlockCategory.TwoImageMath,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки поиска и анализа контуров.
    /// </summary>
    private void RegisterContourBlocks()
    {
        // BinaryMask to Contours. It starts with RetrievalMode External and ApproximationMode
        // Simple, stored as strings rather than enum values.
        RegisterBlock(
            blockType: "FindContours",
            displayName: "Поиск контуров",
            description: "Cv2.FindContours: находит контуры объектов и их иерархию.",
            category: BlockCategory.Contours,
            inputType: BlockDataType.BinaryMask,
            outputType: BlockDataType.Contours,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Contours to Image. It starts with integer Blue 0, Green 255, Red 0 and Thickness 2.
        RegisterBlock(
            blockType: "DrawContours",
            displayName: "Рисование контуров",
            description: "Cv2.DrawContours: рисует найденные контуры на изображении.",
            category: BlockCategory.Contours,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Contours to Contours. Areas and perimeters default to double ranges of 100.0 to
        // 1000000.0 and 0.0 to 1000000.0, and widths and heights to integer ranges of 5 to 100000.
        RegisterBlock(
            blockType: "ContourFilter",
            displayName: "Фильтр контуров",
            description: "Cv2.ContourArea / BoundingRect: отбирает контуры по геометрическим параметрам.",
            category: BlockCategory.Contours,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Contours,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts in PerimeterPercent mode with Epsilon 1.0 and Closed true.
        RegisterBlock(
            blockType: "ApproxPolyDP",
            displayName: "Аппроксимация контура",
            description: "Cv2.ApproxPolyDP: упрощает контур до многоугольника.",
            category: BlockCategory.Contours,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Contours,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки геометрических характеристик контуров.
    /// </summary>
    private void RegisterContourGeometryBlocks()
    {
        // Contours to Number. It starts with Oriented false.
        RegisterBlock(
            blockType: "ContourArea",
            displayName: "Площадь контура",
            description: "Cv2.ContourArea: вычисляет площадь найденного контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Number,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Contours to Number. It starts with Closed true.
        RegisterBlock(
            blockType: "ArcLength",
            displayName: "Периметр контура",
            description: "Cv2.ArcLength: вычисляет длину контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Number,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Outputs a Rectangle. Its case is empty, so it has no parameters.
        RegisterBlock(
            blockType: "BoundingRect",
            displayName: "Ограничивающий прямоугольник",
            description: "Cv2.BoundingRect: вычисляет прямоугольник вокруг контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Rectangle,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Outputs a RotatedRectangle, as FitEllipse does, and has no parameters.
        RegisterBlock(
            blockType: "MinAreaRect",
            displayName: "Повёрнутый прямоугольник",
            description: "Cv2.MinAreaRect: вычисляет минимальный повёрнутый прямоугольник контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.RotatedRectangle,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Declared with Points as output and no parameters.
        RegisterBlock(
            blockType: "MinEnclosingCircle",
            displayName: "Описанная окружность",
            description: "Cv2.MinEnclosingCircle: вычисляет минимальную окружность вокруг контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Points,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Contours to Contours. It starts with an integer ContourIndex of -1 and MinArea 0.0.
        RegisterBlock(
            blockType: "ConvexHull",
            displayName: "Выпуклая оболочка",
            description: "Cv2.ConvexHull: строит выпуклую оболочку контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Contours,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with ContourIndex -1 and an integer MinPointCount of 5.
        RegisterBlock(
            blockType: "FitEllipse",
            displayName: "Аппроксимация эллипсом",
            description: "Cv2.FitEllipse: вычисляет эллипс, приближённый к контуру.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.RotatedRectangle,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // isImplemented false: FillTreeView draws it in DimGray, and ValidateBlockCanBeAdded
        // throws NotSupportedException, which the double-click handler shows in a message box. It
        // can be seen in the catalog but cannot be added.
        RegisterBlock(
            blockType: "Moments",
            displayName: "Моменты контура",
            description: "Cv2.Moments: вычисляет геометрические моменты контура.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Scalar,
            isImplemented: false,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Also registered with isImplemented false, so it is grayed in the tree and every attempt
        // to add it ends in the same NotSupportedException.
        RegisterBlock(
            blockType: "MatchShapes",
            displayName: "Сравнение формы",
            description: "Cv2.MatchShapes: сравнивает формы двух контуров.",
            category: BlockCategory.ContourGeometry,
            inputType: BlockDataType.Contours,
            outputType: BlockDataType.Number,
            isImplemented: false,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки гистограммы и контраста.
    /// </summary>
    private void RegisterHistogramBlocks()
    {
        // GrayImage in and out. It starts with ConvertToGray true.
        RegisterBlock(
            blockType: "EqualizeHist",
            displayName: "Выравнивание гистограммы",
            description: "Cv2.EqualizeHist: повышает контраст изображения методом выравнивания гистограммы.",
            category: BlockCategory.HistogramContrast,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts with ClipLimit 2.0 and an 8 by 8 tile grid stored as two integers.
        RegisterBlock(
            blockType: "CLAHE",
            displayName: "Локальное выравнивание CLAHE",
            description: "Cv2.CLAHE: выполняет локальное выравнивание контраста с ограничением усиления.",
            category: BlockCategory.HistogramContrast,
            inputType: BlockDataType.GrayImage,
            outputType: BlockDataType.GrayImage,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Image to Image. It starts with Contrast 1.0 and Brightness 0.0.
        RegisterBlock(
            blockType: "BrightnessContrast",
            displayName: "Яркость и контраст",
            description: "Cv2.ConvertTo: изменяет яркость и контраст изображения через alpha и beta.",
            category: BlockCategory.HistogramContrast,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Its only default is Gamma 1.0.
        RegisterBlock(
            blockType: "GammaCorrection",
            displayName: "Гамма-коррекция",
            description: "Cv2.LUT: выполняет нелинейную коррекцию яркости через гамма-таблицу.",
            category: BlockCategory.HistogramContrast,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Starts in MinMax mode with Alpha 0.0 and Beta 255.0.
        RegisterBlock(
            blockType: "Normalize",
            displayName: "Нормализация",
            description: "Cv2.Normalize: приводит диапазон значений пикселей к заданному диапазону.",
            category: BlockCategory.HistogramContrast,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки выравнивания и геометрического преобразования.
    /// </summary>
    private void RegisterGeometricTransformBlocks()
    {
        // Filed under the Registration category. It takes TwoImages and outputs a TransformMatrix.
        // Its defaults store OpenCvSharp's MotionTypes.Affine directly, with 500 iterations,
        // Epsilon 1e-6 and ShowResult true.
        RegisterBlock(
            blockType: "FindTransformECC",
            displayName: "Выравнивание ECC",
            description: "Cv2.FindTransformECC: вычисляет матрицу смещения, поворота и масштаба между изображениями.",
            category: BlockCategory.Registration,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.TransformMatrix,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Also in Registration, Image to Image. It starts with OpenCvSharp's
        // InterpolationFlags.Linear.
        RegisterBlock(
            blockType: "AlignImage",
            displayName: "Выравнивание изображения",
            description: "Cv2.WarpAffine: применяет матрицу преобразования и выравнивает изображение.",
            category: BlockCategory.Registration,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.Image,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки работы с цветными каналами и каналами двух изображений.
    /// </summary>
    private void RegisterMultiImageBlocks()
    {
        // TwoImages in and out. FirstChannel and SecondChannel both start as Original.
        RegisterBlock(
            blockType: "ChannelSelector",
            displayName: "Выбор каналов",
            description: "Cv2.Split / Cv2.Merge: извлекает и формирует выбранные каналы двух изображений.",
            category: BlockCategory.MultiImage,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.TwoImages,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // Image in, ChannelCollection out. Its case is empty, so it has no parameters.
        RegisterBlock(
            blockType: "SplitChannels",
            displayName: "Разделение каналов",
            description: "Cv2.Split: разделяет цветное изображение на отдельные каналы B, G, R.",
            category: BlockCategory.MultiImage,
            inputType: BlockDataType.Image,
            outputType: BlockDataType.ChannelCollection,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);

        // TwoImages in and out. SwapChannel0 to SwapChannel2 all start as false.
        RegisterBlock(
            blockType: "SwapChannels",
            displayName: "Обмен каналами изображений",
            description: "Cv2.MixChannels: выполняет обмен каналами между изображениями.",
            category: BlockCategory.MultiImage,
            inputType: BlockDataType.TwoImages,
            outputType: BlockDataType.TwoImages,
            isImplemented: true,
            allowMultiple: true,
            canMove: true,
            hasFileSelection: false,
            sourceSlot: SourceImageSlot.None);
    }

    /// <summary>
    /// Регистрирует блоки статистики изображения.
    /// </summary>
    private void RegisterStatisticsBlocks()
    {
    }

    /// <summary>
    /// Регистрирует блоки сегментации.
    /// </summary>
    private void RegisterSegmentationBlocks()
    {
    }

    /// <summary>
    /// Регистрирует диагностические блоки.
    /// </summary>
    private void RegisterDiagnosticBlocks()
    {
    }

    /// <summary>
    /// Регистрирует блоки регистрации изображений.
    /// </summary>
    private void RegisterRegistrationBlocks()
    {
    }
}
