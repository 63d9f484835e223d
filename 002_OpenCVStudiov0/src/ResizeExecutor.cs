/*
 * Resizes the input image to a size derived from the block's stored parameters. Execute reads six
 * parameters and checks the mode and numeric ranges. CalculateTargetSize then computes the target
 * size, ConvertInterpolation maps the interpolation choice to OpenCV flags, and Cv2.Resize writes
 * a new Mat. The result belongs to the caller; the input is read but not disposed.
 */
using System;
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0
{
    public sealed class ResizeExecutor : IImageBlockExecutor
    {
        public string BlockType => "Resize";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
                throw new ArgumentException("В блок изменения размера передано пустое изображение.", nameof(input));

            var mode = projectManager.GetBlockParameter<ResizeMode>(block.Id, "Mode", ResizeMode.ScalePercent);
            var width = projectManager.GetBlockParameter<int>(block.Id, "Width", 640);
            var height = projectManager.GetBlockParameter<int>(block.Id, "Height", 480);
            var scalePercent = projectManager.GetBlockParameter<double>(block.Id, "ScalePercent", 100.0);
            var keepAspectRatio = projectManager.GetBlockParameter<bool>(block.Id, "KeepAspectRatio", true);
            var interpolation = projectManager.GetBlockParameter<ResizeInterpolation>(block.Id, "Interpolation", ResizeInterpolation.Area);

            // All three numeric limits are checked in both modes, so a stored width outside 1 to
            // 32768 makes even a percent-based resize fail.
            ValidateParameters(mode, width, height, scalePercent);

            var targetSize = CalculateTargetSize(input, mode, width, height, scalePercent, keepAspectRatio);
            // Called before result is allocated, so an unmapped interpolation throws with nothing
            // to dispose.
            var opencvInterpolation = ConvertInterpolation(interpolation);

            var result = new Mat();

            try
            {
                // The explicit target size makes OpenCV ignore the two zero scale factors.
                Cv2.Resize(input, result, targetSize, 0.0, 0.0, opencvInterpolation);

                if (result.Empty())
                    throw new InvalidOperationException("Resize вернул пустое изображение.");

                return result;
            }
            catch
            {
                result.Dispose();
                throw;
            }
        }
        /// <summary>
        /// Builds the output size for the mode. ExactSize uses width, plus height unless the aspect
        /// ratio is kept; ScalePercent ignores both.
        /// </summary>
        private static Size CalculateTargetSize(
            Mat input,
            ResizeMode mode,
            int width,
            int height,
            double scalePercent,
            bool keepAspectRatio)
        {
            int targetWidth;
            int targetHeight;

            switch (mode)
            {
                case ResizeMode.ExactSize:
                    targetWidth = width;

                    if (keepAspectRatio)
                    {
                        // Example: a 1920x1080 input with width 640 gives 1080/1920 = 0.5625 and a
                        // height of 360.
                        var ratio = input.Height / (double)input.Width;
                        targetHeight = (int)Math.Round(targetWidth * ratio);
                    }
                    else
                    {
                        targetHeight = height;
                    }

                    break;

                case ResizeMode.ScalePercent:
                    var factor = scalePercent / 100.0;
                    // Math.Round uses banker's rounding by default: a 5x3 image at 50 % gives 2.5
                    // and 1.5, which both round to 2, so the result is 2x2.
                    targetWidth = (int)Math.Round(input.Width * factor);
                    targetHeight = (int)Math.Round(input.Height * factor);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(
                        nameof(mode),
                        mode,
                        "Неизвестный режим изменения размера.");
            }

            // Tiny scales can round to 0: 0.1 % of 300 pixels is 0.3, which rounds to 0 and is
            // raised to 1 here.
            targetWidth = Math.Max(targetWidth, 1);
            targetHeight = Math.Max(targetHeight, 1);

            return new Size(targetWidth, targetHeight);
        }

        /// <summary>
        /// Five values are mapped; any other value throws.
        /// </summary>
        private static InterpolationFlags ConvertInterpolation(ResizeInterpolation interpolation)
        {
            return interpolation switch
            {
                ResizeInterpolation.Nearest => InterpolationFlags.Nearest,
                ResizeInterpolation.Linear => InterpolationFlags.Linear,
                ResizeInterpolation.Cubic => InterpolationFlags.Cubic,
                ResizeInterpolation.Area => InterpolationFlags.Area,
                ResizeInterpolation.Lanczos4 => InterpolationFlags.Lanczos4,
                _ => throw new ArgumentOutOfRangeException(
                    nameof(interpolation),
                    interpolation,
                    "Неизвестный режим интерполяции.")
            };
        }

        private static void ValidateParameters(
            ResizeMode mode,
            int width,
            int height,
            double scalePercent)
        {
            // Undefined modes are rejected here, before CalculateTargetSize could reach its
            // default arm.
            if (!Enum.IsDefined(mode))
            {
                throw new ArgumentOutOfRangeException(
                    nameof(mode),
                    mode,
                    "Неизвестный режим изменения размера.");
            }

            if (width < 1 || width > 32768)
                throw new ArgumentException("Ширина должна быть от 1 до 32768 пикселей.");

            if (height < 1 || height > 32768)
                throw new ArgumentException("Высота должна быть от 1 до 32768 пикселей.");

            if (double.IsNaN(scalePercent) || double.IsInfinity(scalePercent) || scalePercent < 0.1 || scalePercent > 1000.0)
                throw new ArgumentException("Масштаб должен быть от 0,1 до 1000 процентов.");
        }
    }
}
