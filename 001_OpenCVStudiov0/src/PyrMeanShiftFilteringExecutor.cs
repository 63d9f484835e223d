using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Runs Cv2.PyrMeanShiftFiltering with ranges checked before the call, so bad settings fail
    /// with a readable message.
    /// </summary>
    public sealed class PyrMeanShiftFilteringExecutor : IImageBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.PyrMeanShiftFiltering.Type;

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            if (input.Empty())
                throw new ArgumentException(
                    "Входное изображение пустое.");

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            var spatialRadius = GetDoubleParameter(
                block,
                nameof(PyrMeanShiftFilteringBlockProperties.SpatialRadius),
                21.0);

            // Zero or negative radii are rejected; the upper bound is 300.
            if (spatialRadius <= 0.0 || spatialRadius > 300.0)
                throw new InvalidOperationException(
                    "Пространственный радиус Mean Shift " +
                    "должен быть больше 0 и не больше 300.");

            var colorRadius = GetDoubleParameter(
                block,
                nameof(PyrMeanShiftFilteringBlockProperties.ColorRadius),
                51.0);

            // Bounded at 255, the span of 8-bit colour values.
            if (colorRadius <= 0.0 || colorRadius > 255.0)
                throw new InvalidOperationException(
                    "Цветовой радиус Mean Shift " +
                    "должен быть больше 0 и не больше 255.");

            var maxLevel = GetIntParameter(
                block,
                nameof(PyrMeanShiftFilteringBlockProperties.MaxLevel),
                1);

            if (maxLevel < 0 || maxLevel > 8)
                throw new InvalidOperationException(
                    "Максимальный уровень Mean Shift " +
                    "должен быть в диапазоне от 0 до 8.");

            var maxIterations = GetIntParameter(
                block,
                nameof(PyrMeanShiftFilteringBlockProperties.MaxIterations),
                5);

            if (maxIterations < 1 || maxIterations > 100)
                throw new InvalidOperationException(
                    "Максимум итераций Mean Shift " +
                    "должен быть в диапазоне от 1 до 100.");

            var epsilon = GetDoubleParameter(
                block,
                nameof(PyrMeanShiftFilteringBlockProperties.Epsilon),
                1.0);

            // Zero is allowed, in which case only the iteration limit stops the search.
            if (epsilon < 0.0 || epsilon > 100.0)
                throw new InvalidOperationException(
                    "Точность Mean Shift " +
                    "должна быть в диапазоне от 0 до 100.");

            using var processed = new Mat();

            // Stops at whichever comes first, MaxIter or Eps, since both flags are set.
            Cv2.PyrMeanShiftFiltering(
                input,
                processed,
                spatialRadius,
                colorRadius,
                maxLevel,
                new TermCriteria(
                    CriteriaTypes.MaxIter | CriteriaTypes.Eps,
                    maxIterations,
                    epsilon));

            if (processed.Empty())
                throw new InvalidOperationException(
                    "PyrMeanShiftFiltering вернул пустое изображение.");

            // Cloned because the using declaration disposes processed on return.
            return processed.Clone();
        }

        /// <summary>
        /// Invariant-culture parse with Float style, so "1.5" works and "1,5" falls back to
        /// defaultValue.
        /// </summary>
        private static double GetDoubleParameter(
            ProjectBlock block,
            string parameterName,
            double defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            if (!double.TryParse(
                    parameter.Value,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out var result))
            {
                return defaultValue;
            }

            return result;
        }

        private static int GetIntParameter(
            ProjectBlock block,
            string parameterName,
            int defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            if (!int.TryParse(
                    parameter.Value,
                    System.Globalization.NumberStyles.Integer,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out var result))
            {
                return defaultValue;
            }

            return result;
        }
    }
}
