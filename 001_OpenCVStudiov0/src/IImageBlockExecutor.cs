using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Executor for a single-image block: it takes one Mat and returns a new one.
/// </summary>
public interface IImageBlockExecutor
{
    string BlockType { get; }

    Mat Execute(
        Mat? input,
        ProjectBlock block,
        ProjectManager projectManager);
}
