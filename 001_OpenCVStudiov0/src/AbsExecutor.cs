using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class AbsExecutor : IImageBlockExecutor
{
    public string BlockType => BlockTypes.Abs;

    public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
    {
        // The input is converted to grayscale first, so a colour image always gives a
        // single-channel result.
        var grayscale = ToGrayscale(input);
        var result = new Mat();
        // ConvertScaleAbs with default scale 1 and shift 0 writes |x| saturated to 8 bits. For
        // example, -300 becomes 255.
        Cv2.ConvertScaleAbs(grayscale, result);
        return result;
    }
}
