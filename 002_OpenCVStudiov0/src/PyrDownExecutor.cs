/*
 * Shrinks an image by running OpenCV's Gaussian pyramid downsampling a configured number of times
 * in a row. Execute reads Levels and BorderMode for the block from ProjectManager.
 * ValidateParameters then rejects out-of-range values, or a level count the image is too small
 * for. A loop of Cv2.PyrDown follows, each pass replacing the previous intermediate Mat, while
 * ConvertBorderMode maps the project's RotateBorderMode onto OpenCV's BorderTypes. The returned
 * Mat is new and belongs to the caller; the input is only cloned.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed partial class PyrDownExecutor : IImageBlockExecutor
    {
        /// <summary>
        /// Bounds for Levels; at 8 levels each side is roughly 256 times smaller.
        /// </summary>
        private const int MinimumLevels = 1;
        private const int MaximumLevels = 8;

        public string BlockType => "PyrDown";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
                throw new ArgumentException("В блок PyrDown передано пустое изображение.", nameof(input));

            var levels = projectManager.GetBlockParameter<int>(
                block.Id,
                "Levels",
                MinimumLevels);

            var borderMode = projectManager.GetBlockParameter<RotateBorderMode>(
                block.Id,
                "BorderMode",
                RotateBorderMode.Reflect101);

            ValidateParameters(input, levels, borderMode);

            // Working on a clone lets every pass dispose the previous image the same way, the
            // first pass included, without disposing the caller's input.
            var current = input.Clone();

            try
            {
                for (var level = 0; level < levels; level++)
                {
                    var result = new Mat();

                    try
                    {
                        // Each pass roughly halves width and height; the border mode sets how
                        // pixels past the edge are filled for the blur.
                        Cv2.PyrDown(current, result, borderType: ConvertBorderMode(borderMode));

                        if (result.Empty())
                            throw new InvalidOperationException("PyrDown вернул пустое изображение.");
                    }
                    catch
                    {
                        // Frees the unfinished output of this pass; the outer handler then frees
                        // current.
                        result.Dispose();
                        throw;
                    }

                    // The previous level is released only after the new one succeeded, so on
                    // failure exactly one live image is left for the outer catch to dispose.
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
        /// In Execute, Constant never reaches here because ValidateParameters rejects it first; any
        /// other unmapped value throws.
        /// </summary>
        private static BorderTypes ConvertBorderMode(RotateBorderMode mode)
        {
            return mode switch
            {
                RotateBorderMode.Replicate =>
                    BorderTypes.Replicate,

                RotateBorderMode.Reflect =>
                    BorderTypes.Reflect,

                RotateBorderMode.Reflect101 =>
                    BorderTypes.Reflect101,

                _ =>
                    throw new ArgumentOutOfRangeException(
                        nameof(mode),
                        mode,
                        "Данный режим обработки границ не поддерживается PyrDown.")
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

            // Constant is a defined enum member, so it passes the IsDefined check and needs its
            // own rejection.
            if (borderMode == RotateBorderMode.Constant)
            {
                throw new ArgumentException(
                    "PyrDown не поддерживает режим Constant.",
                    nameof(borderMode));
            }

            // Simulates the passes with integer halving, requiring both sides to be at least 2
            // before each one. Example: a 5x3 image with 2 levels passes the first check and
            // becomes 2x1, then the second check throws on height 1.
            var previewWidth = input.Width;
            var previewHeight = input.Height;

            for (var level = 0; level < levels; level++)
            {
                if (previewWidth < 2 || previewHeight < 2)
                {
                    throw new ArgumentException(
                        "Количество уровней слишком велико для данного изображения.",
                        nameof(levels));
                }

                previewWidth /= 2;
                previewHeight /= 2;
            }
        }
    }
}
