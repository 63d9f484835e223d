/*
 * Contract for a block that maps one input Mat to a returned Mat.
 */
using OpenCvSharp;
namespace OpenCVStudio_v0
{
    public interface IImageBlockExecutor
    {
        string BlockType { get; }
        Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager);
    }
}
