using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Loads the project's input image as the second pipeline image after checking it against the
    /// first.
    /// </summary>
    internal sealed class SecondImageSourceExecutor
        : IPipelineBlockExecutor
    {
        public string BlockType =>
            OpenCvBlockCatalog.SecondImageSource.Type;

        public void Execute(
            PipelineContext context,
            ProjectBlock block,
            ProjectManager projectManager)
        {
            if (context == null)
                throw new ArgumentNullException(nameof(context));

            if (block == null)
                throw new ArgumentNullException(nameof(block));

            if (projectManager == null)
                throw new ArgumentNullException(nameof(projectManager));

            // Disposed when the method ends, so AcceptLoadedSecondImage has to take its own copy
            // if it keeps the image.
            using var secondImage =
                projectManager.LoadProjectInputImageForReading();

            // A null result and an empty image are treated the same.
            if (secondImage == null ||
                secondImage.Empty())
            {
                throw new InvalidOperationException(
                    "Не удалось загрузить второе входное изображение " +
                    "проекта 001.png.");
            }

            PipelineValueConverter.ValidateSecondImage(
                context.FirstImage,
                secondImage);

            context.AcceptLoadedSecondImage(
                secondImage);
        }
    }
}
