using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Doubles the image Levels times with Cv2.PyrUp; 6 levels grow each side 64-fold, e.g. 100x100
    /// becomes 6400x6400.
    /// </summary>
    public sealed class PyrUpExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.PyrUp.Type;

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

            var levels = GetIntParameter(
                block,
                nameof(PyrUpBlockProperties.Levels),
                1);

            if (levels < 1 || levels > 6)
                throw new InvalidOperationException(
                    "Количество уровней PyrUp должно быть " +
                    "в диапазоне от 1 до 6.");

            var borderMode = GetEnumParameter(
                block,
                nameof(PyrUpBlockProperties.BorderMode),
                RotateBorderMode.Reflect101);

            // Only Reflect101 is passed on; any other mode fails before any image work.
            if (borderMode != RotateBorderMode.Reflect101)
                throw new InvalidOperationException(
                    "OpenCV PyrUp поддерживает только режим Reflect101.");

            var borderType =
                OpenCvExpressionHelper.ToBorderType(borderMode);

            // The input belongs to the caller and is never disposed; only created levels are
            // tracked for disposal.
            var currentImage = input;
            var createdResults = new List<Mat>();

            try
            {
                for (var level = 0; level < levels; level++)
                {
                    var upscaled = new Mat();

                    // Size(0,0) asks for the default size of twice each side.
                    Cv2.PyrUp(
                        currentImage,
                        upscaled,
                        new Size(0, 0),
                        borderType);

                    if (upscaled.Empty())
                    {
                        // Released here because it has not been added to createdResults yet.
                        upscaled.Dispose();

                        throw new InvalidOperationException(
                            $"PyrUp вернул пустое изображение " +
                            $"на уровне {level + 1}.");
                    }

                    createdResults.Add(upscaled);
                    currentImage = upscaled;
                }

                // Cloned because the finally block disposes every intermediate level, including
                // this one.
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
