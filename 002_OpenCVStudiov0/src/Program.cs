/*
 * Starts the WinForms app with default configuration and runs MainForm.
 */
namespace OpenCVStudio_v0;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        ApplicationConfiguration.Initialize();
        Application.Run(new MainForm());
    }
}
