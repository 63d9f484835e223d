/*
 * Image block that swaps the rows and columns of its input, so a 640×480 image comes out as
 * 480×640. It rejects null or empty input.
 */
using OpenCvSharp;
using System;
namespace OpenCVStudio_v0
{
    public sealed class TransposeExecutor : IImageBlockExecutor
    {
        public string BlockType
        {
            get
            {
                return "Transpose";
            }
        }
        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            if (input.Empty())
                throw new InvalidOperationException("Transpose: входное изображение пустое.");
            // Each call returns a new Mat and leaves the input untouched.
            Mat output = new Mat();
            Cv2.Transpose(input, output);
            return output;
        }
    }
}
