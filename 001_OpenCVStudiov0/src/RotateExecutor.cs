/*
 * Rotates the pipeline image about its centre for a Rotate block with one affine warp. Execute
 * reads angle, scale, canvas, interpolation and border settings from the block's text parameters,
 * computes the rotated bounding box and builds OpenCV's 2x3 rotation matrix. When the canvas is
 * expanded, it shifts the matrix's translation column so the rotated image lands centred in the
 * larger output. The warped Mat is cloned before return, so the caller owns the result.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public sealed class RotateExecutor : IImageBlockExecutor
    {
        public string BlockType => OpenCvBlockCatalog.Rotate.Type;

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException(nameof(input));

            if (input.Empty())
                throw new ArgumentException("Входное изображение пустое.");

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            // A value that fails to parse, such as "45,5", silently becomes 90 rather than
            // throwing.
            var angle = GetDoubleParameter(
                block,
                nameof(RotateBlockProperties.Angle),
                90.0);

            var scale = GetDoubleParameter(
                block,
                nameof(RotateBlockProperties.Scale),
                1.0);

            var expandCanvas = GetBoolParameter(
                block,
                nameof(RotateBlockProperties.ExpandCanvas),
                true);

            var interpolation = GetEnumParameter(
                block,
                nameof(RotateBlockProperties.Interpolation),
                ResizeInterpolation.Linear);

            var borderMode = GetEnumParameter(
                block,
                nameof(RotateBlockProperties.BorderMode),
                RotateBorderMode.Constant);

            var borderValue = GetDoubleParameter(
                block,
                nameof(RotateBlockProperties.BorderValue),
                0.0);

            // Используем полную геометрию поворота,
            // чтобы достичь результирующего размера:
            //
            // W = ceil(s * (w * abs(cos(θ)) + h * abs(sin(θ))))
            // H = ceil(s * (w * abs(sin(θ)) + h * abs(cos(θ))))
            //
            // для положительного и отрицательного углов.

            var radians = angle * Math.PI / 180.0;

            // Absolute values keep the bounding box the same for +θ and -θ, e.g. 30° and -30° give
            // the same size. The scale enlarges the box with the image, and rounding keeps cos 90°
            // (6e-17, not 0) from adding a column through Math.Ceiling.
            var cosine = Math.Round(Math.Abs(Math.Cos(radians)) * scale, 12);
            var sine = Math.Round(Math.Abs(Math.Sin(radians)) * scale, 12);

            // For a 400x200 image at 30 degrees and scale 1, cosine is 0.866025 and sine 0.5. That
            // gives width ceil(346.41 + 100) = 447 and height ceil(200 + 173.21) = 374. Math.Max
            // keeps a zero scale from producing a zero size.
            var outputWidth = Math.Max(
                1,
                (int)Math.Ceiling(
                    input.Width * cosine + input.Height * sine));

            var outputHeight = Math.Max(
                1,
                (int)Math.Ceiling(
                    input.Width * sine + input.Height * cosine));

            // The rotation centre is the input's midpoint in floating point, (200, 100) for a
            // 400x200 image.
            var center = new Point2f(
                input.Width / 2f,
                input.Height / 2f);

            Mat rotationMatrix;

            if (expandCanvas)
            {
                rotationMatrix = Cv2.GetRotationMatrix2D(
                    center,
                    angle,
                    scale);

                // GetRotationMatrix2D keeps the input centre fixed, so half of the size growth is
                // added to the translation column to move that centre to the middle of the larger
                // canvas: (447 - 400) / 2 = 23.5 on x and (374 - 200) / 2 = 87 on y for the
                // example above.
                rotationMatrix.At<double>(0, 2) +=
                    (outputWidth - input.Width) / 2.0;

                rotationMatrix.At<double>(1, 2) +=
                    (outputHeight - input.Height) / 2.0;
            }
            else
            {
                // The bounding-box size computed above is discarded here, so the output matches
                // the input and parts rotated beyond the frame are cut off.
                outputWidth = input.Width;
                outputHeight = input.Height;

                rotationMatrix = Cv2.GetRotationMatrix2D(
                    center,
                    angle,
                    scale);
            }

            // Both the matrix and the working Mat are disposed when this block exits, including
            // when the empty-result check throws.
            using (rotationMatrix)
            using (var rotated = new Mat())
            {
                // Interpolation and border mode are mapped through OpenCvExpressionHelper, and the
                // fill uses BorderValue on every channel via Scalar.All.
                Cv2.WarpAffine(
                    input,
                    rotated,
                    rotationMatrix,
                    new Size(outputWidth, outputHeight),
                    OpenCvExpressionHelper.ToInterpolationFlags(interpolation),
                    (BorderTypes)OpenCvExpressionHelper.ToBorderType(borderMode),
                    Scalar.All(borderValue));

                if (rotated.Empty())
                    throw new InvalidOperationException(
                        "Поворот вернул пустое изображение.");

                // Cloned because rotated is disposed as the using block ends.
                return rotated.Clone();
            }
        }

        /// <summary>
        /// Accepts True or False in any letter case; other text returns the default.
        /// </summary>
        private static bool GetBoolParameter(
            ProjectBlock block,
            string parameterName,
            bool defaultValue)
        {
            var parameter = block.Parameters.FirstOrDefault(
                item => item.Name == parameterName);

            if (parameter == null)
                return defaultValue;

            return bool.TryParse(
                parameter.Value,
                out var result)
                ? result
                : defaultValue;
        }

        /// <summary>
        /// Invariant culture with Float style: "90.5" parses, "90,5" returns the default.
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

        /// <summary>
        /// Case-sensitive member names; a mismatch or unknown name returns the default.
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
