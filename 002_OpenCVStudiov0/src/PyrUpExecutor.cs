/*
 * Enlarges an image by running OpenCV's Gaussian pyramid upsampling a configured number of times,
 * each pass doubling both sides. Execute reads Levels and BorderMode, then ValidateParameters
 * predicts the final size and rejects it before any pixel work is done. The loop mirrors
 * PyrDownExecutor: it works on a clone and replaces the intermediate image on each pass. On
 * failure it disposes everything, and on success it returns the last Mat to the caller.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PyrUpExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// Six levels multiply each side by 64.
        /// </summary>
        private const int MinimumLevels = 1;
        private const int MaximumLevels = 6;

        public string BlockType => "PyrUp";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
                throw new ArgumentException("В блок PyrUp передано пустое изображение.", nameof(input));

            var levels = projectManager.GetBlockParameter<int>(
                block.Id,
                "Levels",
                MinimumLevels);

            var borderMode = projectManager.GetBlockParameter<RotateBorderMode>(
                block.Id,
                "BorderMode",
                RotateBorderMode.Reflect101);

            ValidateParameters(input, levels, borderMode);

            // Cloning lets each pass dispose its predecessor without ever disposing the caller's
            // input.
            var current = input.Clone();

            try
            {
                for (var level = 0; level < levels; level++)
                {
                    var result = new Mat();

                    try
                    {
                        // The output is twice the width and height of current.
                        Cv2.PyrUp(current, result, borderType: ConvertBorderMode(borderMode));

                        if (result.Empty())
                            throw new InvalidOperationException("PyrUp вернул пустое изображение.");
                    }
                    catch
                    {
                        // Frees this pass's unfinished output; the outer catch then frees current.
                        result.Dispose();
                        throw;
                    }

                    // Disposed only after the new level succeeded, so the outer catch never meets
                    // an already disposed image.
                    current.Dispose();
                    current = result;
                }

                return current;
            }
            catch
            {
                current.Dispose();
                throw;
            }
        }

        /// <summary>
        /// ValidateParameters already requires Reflect101, so within Execute the throwing arm is
        /// not reached.
        /// </summary>
        private static BorderTypes ConvertBorderMode(RotateBorderMode mode)
        {
            return mode switch
            {
                RotateBorderMode.Reflect101 => BorderTypes.Reflect101,
                _ => throw new ArgumentOutOfRangeException(
                    nameof(mode),
                    mode,
                    "Блок PyrUp поддерживает только режим Reflect101.")
            };
        }

        private static void ValidateParameters(
            Mat input,
            int levels,
            RotateBorderMode borderMode)
        {
            if (levels < MinimumLevels || levels > MaximumLevels)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(levels),
                    levels,
                    $"Количество уровней должно находиться в диапазоне от {MinimumLevels} до {MaximumLevels}.");
            }

            if (!Enum.IsDefined(borderMode))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(borderMode),
                    borderMode,
                    "Неизвестный режим обработки границ.");
            }

            // Unlike PyrDown, every mode other than Reflect101 is refused, defined or not.
            if (borderMode != RotateBorderMode.Reflect101)
            {
                throw new ArgumentException(
                    "Блок PyrUp поддерживает только режим Reflect101.",
                    nameof(borderMode));
            }

            // Long arithmetic lets the doubled sides and their product exceed int range without
            // overflowing; each side must still fit an int Mat dimension.
            const long maximumDimension = int.MaxValue;
            // Caps the final image at 500 million pixels. A 4000x3000 input passes 2 levels
            // (32000x24000 = 768M fails at level 3; 16000x12000 = 192M passes at level 2).
            const long maximumPixelCount = 500_000_000;

            long previewWidth = input.Width;
            long previewHeight = input.Height;

            // Checks after each doubling. Example: a 100x100 input with 6 levels reaches
            // 6400x6400, which is 40.96 million pixels, and passes.
            for (var level = 0; level < levels; level++)
            {
                previewWidth *= 2;
                previewHeight *= 2;

                if (previewWidth > maximumDimension
                    || previewHeight > maximumDimension)
                {
                    throw new ArgumentException(
                        "Количество уровней создаёт изображение слишком большого размера.",
                        nameof(levels));
                }

                // Even two sides near int.MaxValue multiply to under 2^62, so the product fits in
                // a long.
                var previewPixelCount = previewWidth * previewHeight;

                if (previewPixelCount > maximumPixelCount)
                {
                    throw new ArgumentException(
                        "Результирующее изображение будет слишком большим. Уменьшите количество уровней.",
                        nameof(levels));
                }
            }
        }
    }
}
