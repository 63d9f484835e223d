/*
 * Shifts an image by whole-pixel offsets with Cv2.WarpAffine, optionally enlarging the canvas so
 * nothing is cut off. Execute reads six block parameters and validates them, then computes the
 * output size and matrix offsets and builds a 2x3 translation matrix. It warps into a new Mat,
 * which is disposed on failure. The matrix is disposed when Execute returns.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Сдвигает изображение без поворота: dst(x,y) = src(x - shiftX, y - shiftY).
/// </summary>
public sealed class TranslateExecutor : IImageBlockExecutor
{
    public string BlockType => "Translate";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty()) throw new ArgumentException("В блок сдвига передано пустое изображение.", nameof(input));

        int shiftX = projectManager.GetBlockParameter(block.Id, "ShiftX", 0);
        int shiftY = projectManager.GetBlockParameter(block.Id, "ShiftY", 0);
        bool expandCanvas = projectManager.GetBlockParameter(block.Id, "ExpandCanvas", false);
        ResizeInterpolation interpolation = projectManager.GetBlockParameter(
            block.Id,
            "Interpolation",
            ResizeInterpolation.Linear);
        RotateBorderMode borderMode = projectManager.GetBlockParameter(
            block.Id,
            "BorderMode",
            RotateBorderMode.Constant);
        double borderValue = projectManager.GetBlockParameter(block.Id, "BorderValue", 0.0);
        // Validation limits the shifts to ±100000 before CalculateTransformation adds them to the
        // image size.
        ValidateParameters(shiftX, shiftY, interpolation, borderMode, borderValue);

        CalculateTransformation(input, shiftX, shiftY, expandCanvas, out Size outputSize, out double matrixShiftX, out double matrixShiftY);
        using Mat matrix = CreateTransformationMatrix(matrixShiftX, matrixShiftY);
        Mat output = new Mat();
        try
        {
            // borderValue is applied to all channels and only matters in Constant mode; the other
            // modes fill the margin from image pixels.
            Cv2.WarpAffine(input, output, matrix, outputSize, ConvertInterpolation(interpolation), ConvertBorderMode(borderMode), Scalar.All(borderValue));
            if (output.Empty()) throw new InvalidOperationException("Блок сдвига вернул пустое изображение.");
            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>Матрица переноса: a=1,b=0,tx=shiftX; c=0,d=1,ty=shiftY.</summary>
    private static Mat CreateTransformationMatrix(double shiftX, double shiftY)
    {
        // Example: shift (30, -10) gives [[1, 0, 30], [0, 1, -10]], and WarpAffine then moves the
        // content 30 pixels right and 10 up.
        Mat matrix = (Mat)Mat.Eye(2, 3, MatType.CV_64FC1);
        matrix.Set(0, 2, shiftX);
        matrix.Set(1, 2, shiftY);
        return matrix;
    }

    private static void CalculateTransformation(
        Mat input,
        int shiftX,
        int shiftY,
        bool expandCanvas,
        out Size outputSize,
        out double matrixShiftX,
        out double matrixShiftY)
    {
        // Without expansion the size stays the same and the shift is used as is, so a 100-wide
        // image shifted by 30 loses its rightmost 30 columns and gets a filled strip on the left.
        if (!expandCanvas)
        {
            outputSize = input.Size();
            matrixShiftX = shiftX;
            matrixShiftY = shiftY;
            return;
        }

        // Adding in long keeps the sum from overflowing before it is checked against int.MaxValue.
        long width = input.Width + Math.Abs((long)shiftX);
        long height = input.Height + Math.Abs((long)shiftY);
        if (width > int.MaxValue || height > int.MaxValue) throw new ArgumentException("Размер изображения после расширения холста слишком велик.");
        outputSize = new Size((int)width, (int)height);
        // Negative shifts become 0 because the added margin then belongs on the far side. For
        // width 100 and shiftX -20, the canvas is 120 wide, the image stays at x 0..99 and columns
        // 100..119 are filled. A shift of 30 instead gives width 130 with the image at 30..129.
        matrixShiftX = Math.Max(shiftX, 0);
        matrixShiftY = Math.Max(shiftY, 0);
    }

    /// <summary>
    /// Maps the project's interpolation choice to OpenCV flags; any value not listed throws.
    /// </summary>
    private static InterpolationFlags ConvertInterpolation(ResizeInterpolation interpolation) => interpolation switch
    {
        ResizeInterpolation.Nearest => InterpolationFlags.Nearest,
        ResizeInterpolation.Linear => InterpolationFlags.Linear,
        ResizeInterpolation.Cubic => InterpolationFlags.Cubic,
        ResizeInterpolation.Area => InterpolationFlags.Area,
        ResizeInterpolation.Lanczos4 => InterpolationFlags.Lanczos4,
        _ => throw new ArgumentOutOfRangeException(nameof(interpolation), interpolation, "Неизвестный режим интерполяции.")
    };

    private static BorderTypes ConvertBorderMode(RotateBorderMode borderMode) => borderMode switch
    {
        RotateBorderMode.Constant => BorderTypes.Constant,
        RotateBorderMode.Replicate => BorderTypes.Replicate,
        RotateBorderMode.Reflect => BorderTypes.Reflect,
        RotateBorderMode.Reflect101 => BorderTypes.Reflect101,
        _ => throw new ArgumentOutOfRangeException(nameof(borderMode), borderMode, "Неизвестный режим заполнения границ.")
    };

    /// <summary>
    /// These bounds mirror the setters in TranslateBlockProperties; NaN is tested explicitly
    /// because it fails every comparison.
    /// </summary>
    private static void ValidateParameters(
        int shiftX,
        int shiftY,
        ResizeInterpolation interpolation,
        RotateBorderMode borderMode,
        double borderValue)
    {
        if (shiftX < -100_000 || shiftX > 100_000) throw new ArgumentException("Сдвиг X должен быть от -100000 до 100000.");
        if (shiftY < -100_000 || shiftY > 100_000) throw new ArgumentException("Сдвиг Y должен быть от -100000 до 100000.");
        if (!Enum.IsDefined(interpolation)) throw new ArgumentOutOfRangeException(nameof(interpolation), interpolation, "Неизвестный режим интерполяции.");
        if (!Enum.IsDefined(borderMode)) throw new ArgumentOutOfRangeException(nameof(borderMode), borderMode, "Неизвестный режим заполнения.");
        if (double.IsNaN(borderValue) || double.IsInfinity(borderValue) || borderValue < 0 || borderValue > 255) throw new ArgumentException("Значение фона должно быть от 0 до 255.");
    }
}
