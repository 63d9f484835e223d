using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Maps each 8-bit value through a 256-entry table that is built from the mode.
    /// </summary>
    public sealed class LutExecutor : IImageBlockExecutor
    {
        public string BlockType => "LUT";

        public Mat Execute(Mat input, ProjectBlock block, ProjectManager projectManager)
        {
            var source = input.Clone();

            // The defaults are Invert, gamma 1.0 and threshold 128.
            LutMode mode = projectManager.GetBlockParameter(block.Id, "Mode", LutMode.Invert);
            double gamma = projectManager.GetBlockParameter(block.Id, "Gamma", 1.0);
            int threshold = projectManager.GetBlockParameter(block.Id, "Threshold", 128);

            byte[] lut = new byte[256];

            for (int i = 0; i < 256; i++)
            {
                // In Gamma mode, with gamma 2, the value 128 maps to round(255·(128/255)²) = 64.
                // In Threshold mode, i ≥ threshold gives 255 and anything lower gives 0. An
                // unknown mode gives the identity table.
                lut[i] = mode switch
                {
                    LutMode.Invert => (byte)(255 - i),
                    LutMode.Gamma => (byte)Math.Round(255.0 * Math.Pow(i / 255.0, gamma)),
                    LutMode.Threshold => (byte)(i >= threshold ? 255 : 0),
                    _ => (byte)i,
                };
            }

            using var lutMat = new Mat(1, 256, MatType.CV_8UC1);
            lutMat.SetArray(lut);

            var result = new Mat();

            // Cv2.LUT indexes the 256-entry table by pixel value.
            Cv2.LUT(source, lutMat, result);

            return result;
        }
    }
}
