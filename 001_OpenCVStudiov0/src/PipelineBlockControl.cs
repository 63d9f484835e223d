namespace OpenCVStudio_v0
{
    public sealed partial class PipelineBlockControl :
        UserControl
    {
        public ProjectBlock?
            ProjectBlock { get; private set; }

        private readonly PictureBox
            _imagePreview;

        public event EventHandler?
            BlockSelected;

        public event EventHandler?
            FileSelectionRequested;

        public event EventHandler?
            PreviewRequested;

        public event EventHandler?
            MoveUpRequested;

        public event EventHandler?
            MoveDownRequested;

        public event EventHandler?
            DeleteRequested;

        /// <summary>
        /// Assumes ProjectBlock was assigned before this is called.
        /// </summary>
        public void UpdateView()
        {
            TypeLabel.Text =
                $"Тип: {ProjectBlock.Type}";

            NameLabel.Text =
                $"{ProjectBlock.Name}";

            FilePositionLabel.Text =
                $"Файл {ProjectBlock.FilePosition:000}";

            // The displayed file name is the three-digit file position followed by the stored
            // relative path.
            ImageFileBox.Text =
                $"{ProjectBlock.FilePosition:000}_" +
                $"{ProjectBlock.OutputImagePath}";

            UpdatePreview();
        }

        public void SetSelected(bool selected)
        {
            BackColor = selected
                ? Color.LightSteelBlue
                : SystemColors.Control;
        }

        public void SetMoveButtonsEnabled(
            bool canMoveUp,
            bool canMoveDown)
        {
            MoveUpButton.Enabled =
                canMoveUp;

            MoveDownButton.Enabled =
                canMoveDown;
        }

        public void SetFileSelectionVisible(bool visible)
        {
            ImageFileBox.Visible =
                visible;
        }
    }
}
