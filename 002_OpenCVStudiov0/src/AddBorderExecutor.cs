using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Блок OpenCV Cv2.CopyMakeBorder для добавления полей вокруг изображения.
    /// </summary>
    public sealed class AddBorderExecutor : IImageBlockExecutor
    {
        public string BlockType => "AddBorder";

        public Mat Execute(
            Mat input,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            ArgumentNullException.ThrowIfNull(input);
            ArgumentNullException.ThrowIfNull(block);
            ArgumentNullException.ThrowIfNull(projectManager);

            if (input.Empty())
            {
                throw new ArgumentException(
                    "В AddBorder передано пустое изображение.",
                    nameof(input));
            }

            // These defaults repeat the ones in AddBorderBlockProperties, so a block with no saved
            // values behaves as the panel shows.
            int top = projectManager.GetBlockParameter(block.Id, "Top", 50);
            int bottom = projectManager.GetBlockParameter(block.Id, "Bottom", 50);
            int left = projectManager.GetBlockParameter(block.Id, "Left", 50);
            int right = projectManager.GetBlockParameter(block.Id, "Right", 50);

            RotateBorderMode borderMode = projectManager.GetBlockParameter(
                block.Id,
                "BorderMode",
                RotateBorderMode.Constant);

            double borderValue = projectManager.GetBlockParameter(
                block.Id,
                "BorderValue",
                0.0);

            // Saved values may not have come through the panel setters, so they are checked before
            // any Mat is allocated.
            ValidateParameters(
                top,
                bottom,
                left,
                right,
                borderValue);

            Mat output = new Mat();

            try
            {
                // The output is larger than the input: width + left + right by height + top +
                // bottom. With all sides at 50, 640×480 becomes 740×580.
                Cv2.CopyMakeBorder(
                    input,
                    output,
                    top,
                    bottom,
                    left,
                    right,
                    ConvertBorderMode(borderMode),
                    new Scalar(
                        borderValue,
                        borderValue,
                        borderValue,
                        borderValue));

                if (output.Empty())
                {
                    throw new InvalidOperationException(
                        "AddBorder вернул пустое изображение.");
                }

                return output;
            }
            catch
            {
                output.Dispose();
                throw;
            }
        }

        private static BorderTypes ConvertBorderMode(
            RotateBorderMode borderMode)
        {
            // A value outside the four mapped modes throws instead of reaching OpenCV as an
            // unintended border type.
            return borderMode switch
            {
                RotateBorderMode.Constant =>
                    BorderTypes.Constant,

                RotateBorderMode.Replicate =>
                    BorderTypes.Replicate,

                RotateBorderMode.Reflect =>
                    BorderTypes.Reflect,

                RotateBorderMode.Reflect101 =>
                    BorderTypes.Reflect101,

                _ =>
                    throw new ArgumentOutOfRangeException(
                        nameof(borderMode),
                        borderMode,
                        "Неизвестный режим заполнения полей.")
            };
        }

        private static void ValidateParameters(
            int top,
            int bottom,
            int left,
            int right,
            double borderValue)
        {
            ValidateBorderSize(top, nameof(top));
            ValidateBorderSize(bottom, nameof(bottom));
            ValidateBorderSize(left, nameof(left));
            ValidateBorderSize(right, nameof(right));

            if (double.IsNaN(borderValue) ||
                double.IsInfinity(borderValue) ||
                borderValue < 0.0 ||
                borderValue > 255.0)
            {
                throw new ArgumentException(
                    "Значение фона должно быть от 0 до 255.");
            }
        }

        private static void ValidateBorderSize(
            int value,
            string parameterName)
        {
            // This is the same 0..100000 range as the panel, so the two never disagree about a
            // value.
            if (value < 0 || value > 100000)
            {
                throw new ArgumentException(
                    $"{parameterName} должно быть от 0 до 100000 пикселей.");
            }
        }
    }
}
