using OpenCvSharp;
using OpenCvSharp.XImgProc;

namespace OpenCVStudio_v0;

public sealed partial class ThinningExecutor : IImageBlockExecutor
{
}
