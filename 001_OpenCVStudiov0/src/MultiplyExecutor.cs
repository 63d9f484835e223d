using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Multiplies the current image by the second image element by element, and the product
    /// replaces the current image.
    /// </summary>
    internal sealed class MultiplyExecutor
        : TwoImagePipelineBlockExecutorBase
    {
        public override string BlockType
            => "Multiply";

        public override void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            _ = block;
            _ = projectManager;

            // Both images must be present and non-empty before their sizes are compared.
            if (!context.HasImage ||
                !context.HasSecondImage)
            {
                throw new ApplicationException(
                    "Для умножения необходимы два " +
                    "изображения.");
            }

            // Size, channel count and full type are checked in turn, and each mismatch gives its
            // own error message.
            if (context.Image!.Size() !=
                context.SecondImage!.Size())
            {
                throw new ApplicationException(
                    "Размеры изображений для " +
                    "умножения должны совпадать.");
            }

            if (context.Image.Channels() !=
                context.SecondImage.Channels())
            {
                throw new ApplicationException(
                    "Количество каналов для " +
                    "умножения должно совпадать.");
            }

            if (context.Image.Type() !=
                context.SecondImage.Type())
            {
                throw new ApplicationException(
                    "Тип данных " +
                    "для умножения должен совпадать.");
            }

            var result = new Mat();

            // Cv2.Multiply saturates integer types. For example, on 8U, 20 × 20 becomes 255.
            Cv2.Multiply(
                context.Image,
                context.SecondImage,
                result);

            // The old current image is disposed by ReplaceImage. The second image stays in the
            // context.
            context.ReplaceImage(result);
        }
    }
}
