// Stand-in for OpenCvSharp.Extensions.BitmapConverter (package OpenCvSharp4.Extensions, not served
// here): only ToBitmap(Mat), which MainForm calls, written for this project.
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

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

        using var colour = new Mat();

        if (src.Channels() == 1)
        {
            Cv2.CvtColor(src, colour, ColorConversionCodes.GRAY2BGR);
        }
        else
        {
            src.CopyTo(colour);
        }

        var format = colour.Channels() == 4 ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
        var bitmap = new Bitmap(colour.Width, colour.Height, format);
        var data = bitmap.LockBits(new Rectangle(0, 0, colour.Width, colour.Height), ImageLockMode.WriteOnly, format);

        try
        {
            int rowBytes = colour.Width * colour.Channels();
            var row = new byte[rowBytes];

            for (int y = 0; y < colour.Height; y++)
            {
                Marshal.Copy(colour.Ptr(y), row, 0, rowBytes);
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, rowBytes);
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }

        return bitmap;
    }
}
