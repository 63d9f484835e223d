/*
 * Presents the five mean-shift parameters of a single block for editing, keeping a cached copy of
 * each and persisting edits through ProjectManager.SetBlockParameter. The constructor loads every
 * value with the same keys and fallback values that PyrMeanShiftFilteringExecutor uses, without
 * validating what it loads. Every setter runs the same steps in order: range check, skip if
 * unchanged, update the cache, write to the project. The ranges here are bounded on both sides,
 * while the executor only checks signs, so values stored by other means can lie outside these
 * limits.
 */
using System;
using System.ComponentModel;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Property-grid wrapper for a mean-shift block. It caches each parameter and writes it back to
    /// the project only when the value changes.
    /// Property-grid view of a mean-shift block; member names are the parameter keys the executor
    /// reads.
    /// </summary>
    public sealed partial class PyrMeanShiftFilteringBlockProperties
    {
        /// <summary>
        /// Both radii accept 1 to 300 inclusive.
        /// </summary>
        private const double MinimumSpatialRadius = 1;
        private const double MaximumSpatialRadius = 300;

        private const double MinimumColorRadius = 1;
        private const double MaximumColorRadius = 300;

        /// <summary>
        /// 0 is allowed for the level count, unlike the radii and iterations whose lower bound is
        /// 1.
        /// </summary>
        private const int MinimumMaxLevel = 0;
        private const int MaximumMaxLevel = 8;

        private const int MinimumIterations = 1;
        private const int MaximumIterations = 100;

        /// <summary>
        /// Epsilon may be exactly 0; the range is inclusive at both ends.
        /// </summary>
        private const double MinimumEpsilon = 0;
        private const double MaximumEpsilon = 100;

        /// <summary>
        /// Both are set once in the constructor; each setter writes through projectManager under
        /// projectBlock.Id.
        /// </summary>
        private readonly ProjectManager projectManager;
        private readonly ProjectBlock projectBlock;

        /// <summary>
        /// Cached values served by the getters, so reading a property does not query the project.
        /// </summary>
        private double spatialRadius;
        private double colorRadius;
        private int maxLevel;
        private int maxIterations;
        private double epsilon;

        /// <summary>
        /// Throws ArgumentNullException for either null argument before any parameter is read.
        /// </summary>
        public PyrMeanShiftFilteringBlockProperties(
            ProjectManager projectManager,
            ProjectBlock projectBlock)
        {
            this.projectManager = projectManager
                ?? throw new ArgumentNullException(nameof(projectManager));

            this.projectBlock = projectBlock
                ?? throw new ArgumentNullException(nameof(projectBlock));

            // The third arguments 10, 20, 1, 5 and 1 match what PyrMeanShiftFilteringExecutor
            // passes for the same keys, so the grid and execution fall back to the same values.
            spatialRadius = projectManager.GetBlockParameter<double>(
                projectBlock.Id,
                "SpatialRadius",
                10);

            colorRadius = projectManager.GetBlockParameter<double>(
                projectBlock.Id,
                "ColorRadius",
                20);

            maxLevel = projectManager.GetBlockParameter<int>(
                projectBlock.Id,
                "MaxLevel",
                1);

            maxIterations = projectManager.GetBlockParameter<int>(
                projectBlock.Id,
                "MaxIterations",
                5);

            epsilon = projectManager.GetBlockParameter<double>(
                projectBlock.Id,
                "Epsilon",
                1);
        }
        [Category("Mean Shift")]
        [DisplayName("Пространственный радиус")]
        [Description("Радиус поиска соседних пикселей по координатам изображения. Чем больше значение, тем крупнее сглаживаемые области.")]
        public double SpatialRadius
        {
            get => spatialRadius;
            set
            {
                // Validation comes first, so an out-of-range value throws and leaves both the
                // cache and the project untouched.
                ValidateSpatialRadius(value);

                // double.Epsilon is the smallest positive double, so this acts as an
                // exact-equality test: 10 to 10.000001 counts as a change and is written.
                if (Math.Abs(spatialRadius - value) < double.Epsilon)
                    return;

                spatialRadius = value;

                // The key string must match the one the executor reads, or edits would be stored
                // but never used.
                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "SpatialRadius",
                    value);
            }
        }

        [Category("Mean Shift")]
        [DisplayName("Цветовой радиус")]
        [Description("Максимальное различие цветов, при котором пиксели считаются принадлежащими одной цветовой области.")]
        public double ColorRadius
        {
            get => colorRadius;
            set
            {
                ValidateColorRadius(value);

                if (Math.Abs(colorRadius - value) < double.Epsilon)
                    return;

                colorRadius = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "ColorRadius",
                    value);
            }
        }

        [Category("Пирамида изображения")]
        [DisplayName("Максимальный уровень")]
        [Description("Количество дополнительных уровней пирамиды изображения. Значение 0 отключает использование дополнительных уровней.")]
        public int MaxLevel
        {
            get => maxLevel;
            set
            {
                ValidateMaxLevel(value);

                // Integer parameters compare exactly; setting the same level again causes no
                // project write.
                if (maxLevel == value)
                    return;

                maxLevel = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "MaxLevel",
                    value);
            }
        }

        [Category("Критерий остановки")]
        [DisplayName("Максимум итераций")]
        [Description("Максимальное количество итераций поиска среднего значения.")]
        public int MaxIterations
        {
            get => maxIterations;
            set
            {
                ValidateMaxIterations(value);

                if (maxIterations == value)
                    return;

                maxIterations = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "MaxIterations",
                    value);
            }
        }

        [Category("Критерий остановки")]
        [DisplayName("Точность")]
        [Description("Минимальное изменение положения или цвета, после которого итерационный поиск считается завершённым.")]
        public double Epsilon
        {
            get => epsilon;
            set
            {
                ValidateEpsilon(value);

                // Same near-exact comparison as the radii, so a change from 1 to 0 is written even
                // though 0 is the lower bound.
                if (Math.Abs(epsilon - value) < double.Epsilon)
                    return;

                epsilon = value;

                projectManager.SetBlockParameter(
                    projectBlock.Id,
                    "Epsilon",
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
        /// Order is zero-based and the grid shows it one-based, so Order 0 appears as position 1.
        /// </summary>
        [Category("Блок")]
        [DisplayName("Позиция")]
        [Description("Положение блока в конвейере обработки.")]
        [ReadOnly(true)]
        public int Position => projectBlock.Order + 1;

        /// <summary>
        /// NaN must be tested explicitly because every comparison with NaN is false, so it would
        /// slip past both range checks; infinities are rejected by name as well.
        /// </summary>
        private static void ValidateSpatialRadius(double value)
        {
            if (
                double.IsNaN(value)
                || double.IsInfinity(value)
                || value < MinimumSpatialRadius
                || value > MaximumSpatialRadius)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Пространственный радиус должен находиться в диапазоне от {MinimumSpatialRadius} до {MaximumSpatialRadius}.");
            }
        }

        private static void ValidateColorRadius(double value)
        {
            if (
                double.IsNaN(value)
                || double.IsInfinity(value)
                || value < MinimumColorRadius
                || value > MaximumColorRadius)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Цветовой радиус должен находиться в диапазоне от {MinimumColorRadius} до {MaximumColorRadius}.");
            }
        }

        /// <summary>
        /// Accepts 0 to 8; integers need no NaN or infinity checks.
        /// </summary>
        private static void ValidateMaxLevel(int value)
        {
            if (
                value < MinimumMaxLevel
                || value > MaximumMaxLevel)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Максимальный уровень должен находиться в диапазоне от {MinimumMaxLevel} до {MaximumMaxLevel}.");
            }
        }

        /// <summary>
        /// Accepts 1 to 100 inclusive; 0 iterations is rejected.
        /// </summary>
        private static void ValidateMaxIterations(int value)
        {
            if (
                value < MinimumIterations
                || value > MaximumIterations)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Количество итераций должно находиться в диапазоне от {MinimumIterations} до {MaximumIterations}.");
            }
        }

        /// <summary>
        /// Same pattern as the radii, but with 0 as an allowed lower bound.
        /// </summary>
        private static void ValidateEpsilon(double value)
        {
            if (
                double.IsNaN(value)
                || double.IsInfinity(value)
                || value < MinimumEpsilon
                || value > MaximumEpsilon)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(value),
                    value,
                    $"Точность должна находиться в диапазоне от {MinimumEpsilon} до {MaximumEpsilon}.");
            }
        }
    }
}
