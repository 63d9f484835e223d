namespace OpenCVStudio_v0;

/// <summary>
/// The Windows Forms start-up settings that the SDK generates on modern .NET; net48 has no
/// generator, so they are written here.
/// </summary>
internal static class ApplicationConfiguration
{
    public static void Initialize()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
    }
}
