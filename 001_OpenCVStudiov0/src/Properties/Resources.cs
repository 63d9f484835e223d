namespace OpenCVStudio_v0.Properties;

/// <summary>
/// Images of the main tool bar. The art is not in the project: each is a blank 24x24 placeholder.
/// </summary>
internal static class Resources
{
    internal static Bitmap newprj => new(24, 24);

    internal static Bitmap open => new(24, 24);

    internal static Bitmap save => new(24, 24);

    internal static Bitmap run => new(24, 24);

    internal static Bitmap abaut => new(24, 24);
}
