/*
 * Exposes the Sobel block's settings for editing in a PropertyGrid: direction, kernel size, scale,
 * delta, gray conversion and border mode, plus the block's read-only name, type and position. The
 * constructor reads each value once from the ProjectManager, with the same keys and defaults that
 * SobelExecutor uses. A setter first checks the new value, so an invalid one throws before
 * anything changes. It then skips unchanged values, and otherwise updates the cached field and
 * stores the value under its key. The range constants and the kernel, scale and delta checks
 * repeat those in SobelExecutor, which validates again whatever it reads from the project.
 */
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Контроллер параметров блока Sobel.
    ///
    /// Все параметры безопасны с точки зрения OpenCV: проверка
    /// и нормализация выполняются при получении и записи значений.
    /// </summary>
    public sealed class SobelBlockProperties
    {
        /// <summary>
        /// Scale must be strictly positive: 0 and negative multipliers are rejected, while values
        /// from 0.000001 up to 10000 inclusive pass.
        /// </summary>
        private const double MinimumScale = 0.000001;
        private const double MaximumScale = 10000.0;

        /// <summary>
        /// Delta is added to each gradient value and may be negative; it is limited to plus or
        /// minus one million inclusive.
        /// </summary>
        private const double MinimumDelta = -1000000.0;
        private const double MaximumDelta = 1000000.0;

        /// <summary>
        /// Fixed at construction; all setters write through this manager to this block's Id.
        /// </summary>
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// These are cached values; they are loaded from the project only in the constructor and
        /// change afterwards only through the setters below.
        /// </summary>
        private SobelDirection direction;
        private int kernelSize;
        private double scale;
        private double delta;
        private bool convertToGray;
        private RotateBorderMode borderMode;

        public SobelBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager =
                projectManager ??
                throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock =
                projectBlock ??
                throw new ArgumentNullException(nameof(projectBlock));

            // The defaults Both, 3, 1.0, 0.0, true and Reflect101 must match those in
            // SobelExecutor.Execute; otherwise the grid would show different values than the
            // executor uses whenever a default is taken.
            direction = projectManager.GetBlockParameter(
                projectBlock.Id,
                "Direction",
                SobelDirection.Both);

            kernelSize = projectManager.GetBlockParameter(
                projectBlock.Id,
                "KernelSize",
                3);

            scale = projectManager.GetBlockParameter(
                projectBlock.Id,
                "Scale",
                1.0);

            delta = projectManager.GetBlockParameter(
                projectBlock.Id,
                "Delta",
                0.0);

            convertToGray = projectManager.GetBlockParameter(
                projectBlock.Id,
                "ConvertToGray",
                true);

            borderMode = projectManager.GetBlockParameter(
                projectBlock.Id,
                "BorderMode",
                RotateBorderMode.Reflect101);
        }

        /// <summary>
        /// Направление вычисления градиента Собеля.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Направление")]
        [Description("Направление вычисления градиента. X выделяет вертикальные границы, Y выделяет горизонтальные границы, Both объединяет оба направления.")]
        public SobelDirection Direction
        {
            get => direction;
            set
            {
                // Enum.IsDefined rejects an integer cast to SobelDirection that matches no
                // declared member.
                if (!Enum.IsDefined(value))
                {
                    throw new ArgumentOutOfRangeException(
                        nameof(value),
                        value,
                        "Неизвестное направление оператора Собеля.");
                }

                if (direction == value)
                    return;

                direction = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Direction",
                    value);
            }
        }

        /// <summary>
        /// Размер апертуры ядра Собеля.
        ///
        /// Допустимые значения в OpenCvSharp: 1, 3, 5 и 7.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Размер ядра")]
        [Description("Размер ядра оператора Собеля. Допустимые значения: 1, 3, 5 и 7.")]
        public int KernelSize
        {
            get => kernelSize;
            set
            {
                // The value is checked before the equality test, so for example 4 throws and the
                // stored kernel size stays as it was.
                ValidateKernelSize(value);

                if (kernelSize == value)
                    return;

                kernelSize = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "KernelSize",
                    value);
            }
        }

        /// <summary>
        /// Коэффициент масштабирования градиента.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Масштаб")]
        [Description("Множитель вычисленного градиента. Стандартное значение — 1.")]
        public double Scale
        {
            get => scale;
            set
            {
                ValidateScale(value);

                // A difference smaller than double.Epsilon only occurs when the two values are
                // equal, so in effect this is an exact comparison; changing 1.0 to 1.0000001 is
                // still saved.
                if (Math.Abs(scale - value) < double.Epsilon)
                    return;

                scale = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Scale",
                    value);
            }
        }

        /// <summary>
        /// Смещение, добавляемое к результату градиента.
        /// </summary>
        [Category("Градиент")]
        [DisplayName("Смещение")]
        [Description("Значение, добавляемое к вычисленному градиенту. Обычно используется значение 0.")]
        public double Delta
        {
            get => delta;
            set
            {
                ValidateDelta(value);

                // This uses the same effectively exact comparison as Scale; ValidateDelta has
                // already excluded NaN and infinities before this point.
                if (Math.Abs(delta - value) < double.Epsilon)
                    return;

                delta = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Delta",
                    value);
            }
        }

        /// <summary>
        /// Автоматическое преобразование входного изображения
        /// в оттенки серого перед Sobel.
        ///
        /// Для одноканальных изображений
        /// преобразование не требуется, поэтому executor
        /// будет использовать исходное изображение.
        /// </summary>
        [Category("Входное изображение")]
        [DisplayName("Преобразовать в серый")]
        [Description("Если включено, цветное изображение автоматически преобразуется в оттенки серого перед вычислением градиента.")]
        public bool ConvertToGray
        {
            get => convertToGray;
            set
            {
                // A bool needs no range check; the value only decides whether SobelExecutor
                // converts 3- and 4-channel input to gray.
                if (convertToGray == value)
                    return;

                convertToGray = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "ConvertToGray",
                    value);
            }
        }

        /// <summary>
        /// Способ обработки краевых пикселей.
        /// </summary>
        [Category("Границы изображения")]
        [DisplayName("Обработка границ")]
        [Description("Определяет способ вычисления отсутствующих пикселей за пределами изображения.")]
        public RotateBorderMode BorderMode
        {
            get => borderMode;
            set
            {
                // Only declared RotateBorderMode members pass this check; the executor then
                // translates the value with its own ConvertBorderMode.
                if (!Enum.IsDefined(value))
                {
                    throw new ArgumentOutOfRangeException(
                        nameof(value),
                        value,
                        "Неизвестный режим обработки границ.");
                }

                if (borderMode == value)
                    return;

                borderMode = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "BorderMode",
                    value);
            }
        }

        [Category("Блок")]
        [DisplayName("Название")]
        [Description("Название блока в конвейере обработки.")]
        [ReadOnly(true)]
        public string BlockName => projectBlock.Name;

        [Category("Блок")]
        [DisplayName("Тип")]
        [Description("Внутренний идентификатор типа блока.")]
        [ReadOnly(true)]
        public string BlockType => projectBlock.BlockType;

        /// <summary>
        /// Order is shown one-based: Order 2 appears as position 3.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        /// <summary>
        /// Only the apertures 1, 3, 5 and 7 are accepted; for example 0 or 9 throw.
        /// </summary>
        private static void ValidateKernelSize(int value)
        {
            if (value is not 1 and not 3 and not 5 and not 7)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    "Размер ядра Собеля должен быть равен 1, 3, 5 или 7.");
            }
        }

        /// <summary>
        /// NaN and infinities are tested explicitly because NaN fails both range comparisons and
        /// would otherwise get through.
        /// </summary>
        private static void ValidateScale(double value)
        {
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                value < MinimumScale ||
                value > MaximumScale)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Масштаб должен находиться в диапазоне от {MinimumScale} до {MaximumScale}.");
            }
        }

        /// <summary>
        /// Applies the same checks as ValidateScale against the delta limits; for example -5 passes
        /// and 2000000 throws.
        /// </summary>
        private static void ValidateDelta(double value)
        {
            if (double.IsNaN(value) ||
                double.IsInfinity(value) ||
                value < MinimumDelta ||
                value > MaximumDelta)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Смещение должно находиться в диапазоне от {MinimumDelta} до {MaximumDelta}.");
            }
        }
    }
}
