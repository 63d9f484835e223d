namespace OpenCVStudio_v0;

partial class AboutForm
{
    private System.ComponentModel.IContainer components = null;

    // The logo art is not in the project: a blank placeholder stands in for it.
    private Image logoImage;

    private PictureBox pictureBoxLogo;
    private Label labelName;
    private Label labelVersion;

    public AboutForm()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        logoImage = new Bitmap(128, 128);
        pictureBoxLogo = new PictureBox();
        labelName = new Label();
        labelVersion = new Label();
        SuspendLayout();
        // 
        // pictureBoxLogo
        // 
        pictureBoxLogo.Image = logoImage;
        pictureBoxLogo.Location = new Point(16, 16);
        pictureBoxLogo.Size = new Size(128, 128);
        pictureBoxLogo.SizeMode = PictureBoxSizeMode.Zoom;
        // 
        // labelName
        // 
        labelName.AutoSize = true;
        labelName.Font = new Font(Font.FontFamily, 14F, FontStyle.Bold);
        labelName.Location = new Point(160, 40);
        labelName.Text = "OpenCV Studio";
        // 
        // labelVersion
        // 
        labelVersion.AutoSize = true;
        labelVersion.Location = new Point(160, 80);
        labelVersion.Text = $"Версия {Application.ProductVersion}";
        // 
        // AboutForm
        // 
        ClientSize = new Size(400, 160);
        Controls.Add(pictureBoxLogo);
        Controls.Add(labelName);
        Controls.Add(labelVersion);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "О программе";
        ResumeLayout(false);
        PerformLayout();
    }
}
