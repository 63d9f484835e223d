/*
 * Rotates and optionally scales an image about its center with OpenCV. Execute reads the six
 * rotation parameters from ProjectManager with the same keys and defaults as RotateBlockProperties
 * and checks them. It builds a 2×3 matrix with GetRotationMatrix2D and applies it with WarpAffine.
 * With canvas expansion on, CalculateExpandedSize derives the output size from the matrix's scaled
 * cosine and sine, and AdjustTranslation then shifts the matrix so the image center lands at the
 * new canvas center. The returned Mat belongs to the caller; the matrix and any failed output are
 * disposed here.
 */
using System;
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Исполнитель блока поворота.
///
/// Поворот выполняется через OpenCV WarpAffine. При включённом режиме
/// расширения холста выход увеличивается до размера, вмещающего
/// повёрнутое изображение целиком.
/// </summary>
public sealed class RotateExecutor : IImageBlockExecutor
{
    public string BlockType => "Rotate";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        // An empty Mat has no size to rotate about, so it is rejected before any parameter is
        // read.
        if (input.Empty())
        {
            throw new ArgumentException(
                "В блок поворота передано пустое изображение.",
                nameof(input));
        }

        double angle = projectManager.GetBlockParameter(
            block.Id,
            "Angle",
            0.0);

        double scale = projectManager.GetBlockParameter(
            block.Id,
            "Scale",
            1.0);

        bool expandCanvas = projectManager.GetBlockParameter(
            block.Id,
            "ExpandCanvas",
            true);

        ResizeInterpolation interpolation
            = projectManager.GetBlockParameter(
                block.Id,
                "Interpolation",
                ResizeInterpolation.Linear);

        RotateBorderMode borderMode
            = projectManager.GetBlockParameter(
                block.Id,
                "BorderMode",
                RotateBorderMode.Constant);

        double borderValue = projectManager.GetBlockParameter(
            block.Id,
            "BorderValue",
            0.0);

        // Stored values are checked again with the same limits as the property setters, so an
        // out-of-range value throws here, before any OpenCV call.
        ValidateParameters(
            angle,
            scale,
            interpolation,
            borderMode,
            borderValue);

        // Pixel centers run from 0 to w−1, so the grid center is (w−1)/2, (h−1)/2; for 640×480
        // this is (319.5, 239.5). The rotation matrix keeps this point fixed.
        Point2f center = new(
            (input.Width - 1) / 2.0f,
            (input.Height - 1) / 2.0f);

        using Mat rotationMatrix = Cv2.GetRotationMatrix2D(
            center,
            angle,
            scale);

        Size outputSize;

        if (expandCanvas)
        {
            // The size is needed first because AdjustTranslation centers the image on it; both
            // work on the same matrix, which AdjustTranslation changes in place.
            outputSize = CalculateExpandedSize(
                input,
                rotationMatrix);

            AdjustTranslation(
                rotationMatrix,
                center,
                outputSize);
        }
        else
        {
            // Without expansion the output keeps the input size, so parts of the rotated image
            // that fall outside it are cut off.
            outputSize = input.Size();
        }

        InterpolationFlags interpolationFlags
            = ConvertInterpolation(interpolation);

        BorderTypes borderTypes
            = ConvertBorderMode(borderMode);

        // Created before the try, so the catch can dispose it if WarpAffine or the emptiness check
        // throws; on success ownership passes to the caller.
        Mat output = new();

        try
        {
            // Scalar.All puts borderValue in every channel, giving a gray level; it only affects
            // the result when the border type is Constant.
            Cv2.WarpAffine(
                input,
                output,
                rotationMatrix,
                outputSize,
                interpolationFlags,
                borderTypes,
                Scalar.All(borderValue));

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    "Блок поворота вернул пустое изображение.");
            }

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    private static Size CalculateExpandedSize(
        Mat input,
        Mat rotationMatrix)
    {
        // GetRotationMatrix2D stores scale·cos and scale·sin in the first row, so the size below
        // already includes the scale. Taking absolute values makes one formula work for every
        // quadrant.
        double cos = Math.Abs(rotationMatrix.At<double>(0, 0));
        double sin = Math.Abs(rotationMatrix.At<double>(0, 1));

        // Rounded, so that cos 90° (6e-17, not 0) does not add a column through Math.Ceiling.
        cos = Math.Round(cos, 12);
        sin = Math.Round(sin, 12);

        // These give the bounding box of the rotated rectangle. For 640×480 at 45° and scale 1,
        // cos = sin ≈ 0.7071, so width = height = ceil(1120 × 0.7071) = 792; at 90° the size is
        // 480×640. Math.Max keeps at least one pixel when both rounded coefficients are 0, as with
        // a scale below 5e-13.
        int width = Math.Max(
            1,
            (int)Math.Ceiling(
                input.Height * sin
                + input.Width * cos));

        int height = Math.Max(
            1,
            (int)Math.Ceiling(
                input.Height * cos
                + input.Width * sin));

        return new Size(width, height);
    }

    /// <summary>
    /// Удерживает исходный центр изображения в центре нового холста.
    /// </summary>
    private static void AdjustTranslation(
        Mat rotationMatrix,
        Point2f originalCenter,
        Size outputSize)
    {
        // The matrix already maps the input center to itself, so adding the offset between the two
        // centers moves that point to the middle of the canvas. For 640×480 at 90° the canvas is
        // 480×640 with center (239.5, 319.5), so tx changes by −80 and ty by +80.
        double tx = rotationMatrix.At<double>(0, 2);
        double ty = rotationMatrix.At<double>(1, 2);

        double outputCenterX = (outputSize.Width - 1) / 2.0;
        double outputCenterY = (outputSize.Height - 1) / 2.0;

        rotationMatrix.Set(
            0,
            2,
            tx + outputCenterX - originalCenter.X);

        rotationMatrix.Set(
            1,
            2,
            ty + outputCenterY - originalCenter.Y);
    }

    private static InterpolationFlags ConvertInterpolation(
        ResizeInterpolation interpolation)
    {
        // One-to-one mapping to OpenCV flags; a member not listed here throws, even if it passes
        // Enum.IsDefined.
        return interpolation switch
        {
            ResizeInterpolation.Nearest
                => InterpolationFlags.Nearest,

            ResizeInterpolation.Linear
                => InterpolationFlags.Linear,

            ResizeInterpolation.Cubic
                => InterpolationFlags.Cubic,

            ResizeInterpolation.Area
                => InterpolationFlags.Area,

            ResizeInterpolation.Lanczos4
                => InterpolationFlags.Lanczos4,

            _ => throw new ArgumentOutOfRangeException(
                nameof(interpolation),
                interpolation,
                "Неизвестный режим интерполяции.")
        };
    }

    private static BorderTypes ConvertBorderMode(
        RotateBorderMode borderMode)
    {
        // Same one-to-one pattern for border handling; unlisted members throw.
        return borderMode switch
        {
            RotateBorderMode.Constant
                => BorderTypes.Constant,

            RotateBorderMode.Replicate
                => BorderTypes.Replicate,

            RotateBorderMode.Reflect
                => BorderTypes.Reflect,

            RotateBorderMode.Reflect101
                => BorderTypes.Reflect101,

            _ => throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим заполнения границ.")
        };
    }

    /// <summary>
    /// Mirrors the RotateBlockProperties setters, but throws ArgumentException for the numeric
    /// values. The limits here and there must change together, or the grid could store values this
    /// method refuses.
    /// </summary>
    private static void ValidateParameters(
        double angle,
        double scale,
        ResizeInterpolation interpolation,
        RotateBorderMode borderMode,
        double borderValue)
    {
        if (double.IsNaN(angle)
            || double.IsInfinity(angle))
        {
            throw new ArgumentException(
                "Угол содержит недопустимое значение.");
        }

        if (double.IsNaN(scale)
            || double.IsInfinity(scale)
            || scale <= 0
            || scale > 100)
        {
            throw new ArgumentException(
                "Масштаб должен быть больше 0 и не превышать 100.");
        }

        if (!Enum.IsDefined(interpolation))
        {
            throw new ArgumentOutOfRangeException(
                nameof(interpolation),
                interpolation,
                "Неизвестный режим интерполяции.");
        }

        if (!Enum.IsDefined(borderMode))
        {
            throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим заполнения границ.");
        }

        if (double.IsNaN(borderValue)
            || double.IsInfinity(borderValue)
            || borderValue < 0
            || borderValue > 255)
        {
            throw new ArgumentException(
                "Значение фона должно быть от 0 до 255.");
        }
    }
}
