using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class ApplyColorMapExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.ApplyColorMap;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        var grayscale = ToGrayscale(input);

        // ApplyColorMap needs 8-bit input, so other depths are stretched to 0..255 by MinMax. For
        // example, float values from -1 to 3 map linearly onto 0..255.
        if (grayscale.Type() != MatType.CV_8UC1)
        {
            var normalized = new Mat();
            Cv2.Normalize(grayscale, normalized, 0, 255, NormTypes.MinMax, MatType.CV_8UC1);
            grayscale = normalized;
        }

        var result = new Mat();
        // The cast depends on ColorMapMode sharing its numeric values with ColorMapTypes.
        Cv2.ApplyColorMap(grayscale, result, (ColorMapTypes)block.ApplyColorMap);

        return result;
    }
}
