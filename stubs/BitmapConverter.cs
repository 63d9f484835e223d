// Stand-in for OpenCvSharp.Extensions.BitmapConverter (package OpenCvSharp4.Extensions, not served
// here): only ToBitmap(Mat), which MainForm calls, written for this project.
using System.Drawing;
using System.Drawing.Imaging;

namespace OpenCvSharp.Extensions;

public static class BitmapConverter
{
    /// <summary>
    /// Copies a 1-, 3- or 4-channel 8-bit Mat into a new Bitmap; a grey image becomes 24-bit RGB.
    /// </summary>
    public static Bitmap ToBitmap(Mat src)
    {
        ArgumentNullException.ThrowIfNull(src);

        if (src.Depth() != MatType.CV_8U || src.Channels() is not (1 or 3 or 4))
        {
            throw new NotSupportedException(
                $"Преобразование в Bitmap поддерживает 8-битные изображения с 1, 3 или 4 каналами, получено {src.Type()}.");
        }

        // A grey image is widened to BGR; a colour image is copied straight from the source.
        using var converted = src.Channels() == 1 ? src.CvtColor(ColorConversionCodes.GRAY2BGR) : null;
        var colour = converted ?? src;

        var format = colour.Channels() == 4 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
        var bitmap = new Bitmap(colour.Width, colour.Height, format);
        var data = bitmap.LockBits(new Rectangle(0, 0, colour.Width, colour.Height), ImageLockMode.WriteOnly, format);

        try
        {
            // A Mat over the bitmap's own rows, so OpenCV copies the pixels once, stride and all.
            using var target = Mat.FromPixelData(colour.Height, colour.Width, colour.Type(), data.Scan0, data.Stride);
            colour.CopyTo(target);
        }
        finally
        {
            bitmap.UnlockBits(data);
        }

        return bitmap;
    }
}
