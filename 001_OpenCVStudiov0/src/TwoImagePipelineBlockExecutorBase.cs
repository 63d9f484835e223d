using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Base for blocks that combine the current image with a second one held in the pipeline context.
/// </summary>
internal abstract class TwoImagePipelineBlockExecutorBase : IPipelineBlockExecutor
{
    public abstract string BlockType { get; }

    public abstract void Execute(
        PipelineContext context,
        ProjectBlock block,
        ProjectManager projectManager);

    /// <summary>
    /// Throws when there is no current image, naming the block in the message.
    /// </summary>
    protected static void ValidateFirstImage(
        PipelineContext context,
        ProjectBlock block)
    {
        if (context.CurrentImage is null)
        {
            throw new InvalidOperationException(
                $"{block.Name}: первый вход изображения не подключён.");
        }
    }

    /// <summary>
    /// Returns the context's Mat itself, not a copy, so callers must not dispose it.
    /// </summary>
    protected static Mat GetSecondImage(PipelineContext context)
    {
        if (context.SecondImage is null)
        {
            throw new InvalidOperationException(
                "Второй вход изображения не подключён. Кликните по второму изображению, затем добавьте/выполните блок.");
        }

        return context.SecondImage;
    }

    /// <summary>
    /// Accepts one-channel pairs and same-channel-count colour pairs; depth and size are not
    /// compared here.
    /// </summary>
    protected static void ValidateSameFormat(
        Mat firstImage,
        Mat secondImage,
        ProjectBlock block)
    {
        if (firstImage.Empty() || secondImage.Empty())
        {
            throw new InvalidOperationException(
                $"{block.Name}: одно из входных изображений пустое.");
        }

        // A gray and a colour input are rejected up front so the user gets a clear message instead
        // of an OpenCV error later.
        var firstIsGray = firstImage.Channels() == 1;
        var secondIsGray = secondImage.Channels() == 1;

        if (firstIsGray != secondIsGray)
        {
            throw new InvalidOperationException(
                $"{block.Name}: нельзя объединять изображения разных форматов.");
        }

        // Reached only when both images are multichannel. Example: 3 vs 4 channels is rejected.
        if (!firstIsGray && firstImage.Channels() != secondImage.Channels())
        {
            throw new InvalidOperationException(
                $"{block.Name}: изображения должны иметь одинаковое количество каналов.");
        }
    }
}
