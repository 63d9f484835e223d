using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Halves the image Levels times with Cv2.PyrDown, each level fed with the previous level's
    /// output.
    /// </summary>
    public sealed class PyrDownExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.PyrDown.Type;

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

            // A missing or non-integer value falls back to 1.
            var levels = GetIntParameter(
                block,
                nameof(PyrDownBlockProperties.Levels),
                1);

            if (levels < 1 || levels > 8)
                throw new InvalidOperationException(
                    "Количество уровней PyrDown должно быть " +
                    "в диапазоне от 1 до 8.");

            var borderMode = GetEnumParameter(
                block,
                nameof(PyrDownBlockProperties.BorderMode),
                RotateBorderMode.Reflect101);

            // Checked before any image work so the user gets a readable message instead of an
            // OpenCV error.
            if (borderMode == RotateBorderMode.Constant)
                throw new InvalidOperationException(
                    "Для PyrDown режим Constant не поддерживается. " +
                    "Используйте Replicate, Reflect, Reflect101 или Wrap.");

            var borderType =
                OpenCvExpressionHelper.ToBorderType(borderMode);

            // Starts as the caller's image, which is never disposed here; only matrices this
            // method creates go into createdResults.
            var currentImage = input;
            var createdResults = new List<Mat>();

            try
            {
                for (var level = 0; level < levels; level++)
                {
                    var downscaled = new Mat();

                    // Size(0,0) lets OpenCV pick the default output size, about half of each side
                    // rounded up, e.g. 801x600 becomes 401x300.
                    Cv2.PyrDown(
                        currentImage,
                        downscaled,
                        new Size(0, 0),
                        borderType);

                    if (downscaled.Empty())
                    {
                        // Not yet in createdResults, so it has to be released here before
                        // throwing.
                        downscaled.Dispose();

                        throw new InvalidOperationException(
                            $"PyrDown вернул пустое изображение " +
                            $"на уровне {level + 1}.");
                    }

                    createdResults.Add(downscaled);
                    currentImage = downscaled;
                }

                // Cloned because the finally block disposes every intermediate, including the last
                // one.
                var result = currentImage.Clone();
                return result;
            }
            finally
            {
                foreach (var createdResult in createdResults)
                {
                    createdResult.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns defaultValue when the parameter is absent or is not an invariant-culture
        /// integer; range checks are left to the caller.
        /// </summary>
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

        /// <summary>
        /// Case-sensitive; an unknown name falls back to defaultValue. Numeric strings also parse,
        /// even for values with no named member.
        /// </summary>
        private static TEnum GetEnumParameter<TEnum>(
            ProjectBlock block,
            string parameterName,
            TEnum defaultValue)
            where TEnum : struct, Enum
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            return Enum.TryParse<TEnum>(
                parameter.Value,
                ignoreCase: false,
                out var result)
                ? result
                : defaultValue;
        }
    }
}
