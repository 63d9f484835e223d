/*
 * Holds the read-only PictureBox field _imagePreview for this user control.
 */
namespace OpenCVStudio_v0
{
    public sealed partial class PipelineBlockControl :
        UserControl
    {
        private readonly PictureBox
            _imagePreview;
    }
}
