/*
 * Turns an image into an 8-bit map of gradient direction. Execute reads and checks the settings,
 * converts the input to one grey channel and optionally blurs it. It then takes Sobel derivatives
 * in x and y as 32-bit floats, lets Cv2.Phase compute the angle at each pixel and scales that
 * angle into 0..255. Every intermediate Mat is disposed when Execute returns, and only the final
 * display image goes to the caller.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Computes the per-pixel gradient direction and scales the angle into an 8-bit image for display.
/// Computes the per-pixel gradient angle from Sobel X and Y, then stretches the angle range to
/// 0..255.
/// </summary>
public sealed partial class PhaseExecutor : IImageBlockExecutor
{
    public string BlockType => "Phase";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
        {
            throw new InvalidOperationException(
                "Phase: входное изображение пустое.");
        }

        var kernelSize = projectManager.GetBlockParameter(
            block.Id,
            "KernelSize",
            3);

        var useBlur = projectManager.GetBlockParameter(
            block.Id,
            "UseBlur",
            true);

        var blurSize = projectManager.GetBlockParameter(
            block.Id,
            "BlurSize",
            3);

        var scale = projectManager.GetBlockParameter(
            block.Id,
            "Scale",
            1.0);

        var angleInDegrees = projectManager.GetBlockParameter(
            block.Id,
            "AngleInDegrees",
            true);

        // Settings are checked before any Mat is allocated, so invalid values throw without
        // leaving native memory behind.
        ValidateParameters(kernelSize, blurSize, scale);

        using Mat gray = ConvertToGray(input);
        using Mat blurredGray = PrepareImage(
            gray,
            useBlur,
            blurSize);

        using Mat gradientX = new Mat();
        using Mat gradientY = new Mat();

        // The CV_32F depth keeps negative derivatives, which an 8-bit result would clip to zero.
        // Both derivatives use the same kernel size, scale and Reflect101 border, so the scale
        // multiplies x and y alike. Scale 2 doubles both components but gives the same direction,
        // while a negative scale flips both and turns every angle by 180 degrees.
        Cv2.Sobel(
            blurredGray,
            gradientX,
            MatType.CV_32F,
            xorder: 1,
            yorder: 0,
            ksize: kernelSize,
            scale: scale,
            delta: 0,
            borderType: BorderTypes.Reflect101);

        Cv2.Sobel(
            blurredGray,
            gradientY,
            MatType.CV_32F,
            xorder: 0,
            yorder: 1,
            ksize: kernelSize,
            scale: scale,
            delta: 0,
            borderType: BorderTypes.Reflect101);

        using Mat phaseMatrix = new Mat();

        // Both inputs are CV_32F, and the angle at each pixel comes out in 0..360 degrees or 0..2π
        // radians, depending on angleInDegrees.
        Cv2.Phase(
            gradientX,
            gradientY,
            phaseMatrix,
            angleInDegrees);

        Mat displayPhase = new Mat();

        // alpha maps the full angle range onto 0..255: in degrees, 90 × 255/360 = 63.75, stored as
        // 64 after rounding; in radians, π × 255/(2π) = 127.5.
        double alpha =
            angleInDegrees
                ? 255.0 / 360.0
                : 255.0 / (2.0 * Math.PI);

        phaseMatrix.ConvertTo(
            displayPhase,
            MatType.CV_8UC1,
            alpha,
            beta: 0);

        return displayPhase;
    }

    /// <summary>
    /// Always returns a new Mat that the caller must dispose: one channel is copied, three are read
    /// as BGR and four as BGRA. Any other count, such as two, throws, and the partly built Mat is
    /// released.
    /// </summary>
    private static Mat ConvertToGray(Mat input)
    {
        Mat gray = new Mat();

        try
        {
            switch (input.Channels())
            {
                case 1:
                    // A copy is needed because Execute disposes gray with using; returning input
                    // itself would free the caller's image.
                    input.CopyTo(gray);
                    break;

                case 3:
                    Cv2.CvtColor(
                        input,
                        gray,
                        ColorConversionCodes.BGR2GRAY);

                    break;

                case 4:
                    Cv2.CvtColor(
                        input,
                        gray,
                        ColorConversionCodes.BGRA2GRAY);

                    break;

                default:
                    throw new InvalidOperationException(
                        "Phase поддерживает изображения с 1, 3 или 4 каналами.");
            }

            return gray;
        }
        catch
        {
            gray.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Returns a new Mat that is either blurred or copied, so Execute can dispose it separately
    /// from gray.
    /// </summary>
    private static Mat PrepareImage(
        Mat gray,
        bool useBlur,
        int blurSize)
    {
        Mat prepared = new Mat();

        try
        {
            if (useBlur)
            {
                // blurSize sets both kernel sides, and sigma 0 lets OpenCV derive the Gaussian
                // width from that size.
                Cv2.GaussianBlur(
                    gray,
                    prepared,
                    new Size(blurSize, blurSize),
                    0,
                    0,
                    BorderTypes.Reflect101);
            }
            else
            {
                gray.CopyTo(prepared);
            }

            return prepared;
        }
        catch
        {
            prepared.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Applies the same size limits as PhaseBlockProperties: Sobel size 1, 3, 5 or 7, and an odd
    /// blur size of at least 1, so 4 throws. It also requires a finite scale. Blur size is checked
    /// even when blurring is off.
    /// </summary>
    private static void ValidateParameters(
        int kernelSize,
        int blurSize,
        double scale)
    {
        if (kernelSize is not (1 or 3 or 5 or 7))
        {
            throw new InvalidOperationException(
                "Phase: размер ядра Sobel должен быть 1, 3, 5 или 7.");
        }

        if (blurSize < 1 ||
            blurSize % 2 == 0)
        {
            throw new InvalidOperationException(
                "Phase: размер ядра размытия должен быть положительным нечётным числом.");
        }

        if (double.IsNaN(scale) || double.IsInfinity(scale))
        {
            throw new InvalidOperationException(
                "Phase: масштаб Sobel должен быть конечным числом.");
        }
    }
}
