/*
 * Releases the form's image data: each held Mat, including every channel, is disposed, and then
 * all references are nulled and the channel list is emptied.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0
{
    public partial class MainForm : Form
    {
        private Mat? _loadedImage;
        private Mat? _grayscaleImage;
        private Mat? _binaryImage;
        private ContourData? _contourData;

        private readonly List<Mat> _channels =
            new List<Mat>();

        private void ClearState()
        {
            _loadedImage?.Dispose();

            _grayscaleImage?.Dispose();

            _binaryImage?.Dispose();

            foreach (Mat channel in _channels)
            {
                channel.Dispose();
            }

            _loadedImage = null;

            _grayscaleImage = null;

            _binaryImage = null;

            _channels.Clear();

            // Contour data is only dropped, not disposed.
            _contourData = null;
        }
    }
}
