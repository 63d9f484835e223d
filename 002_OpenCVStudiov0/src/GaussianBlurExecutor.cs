/*
 * Blurs the input image with a Gaussian kernel using the block's stored kernel size, sigmas and
 * border mode, returning a new Mat owned by the caller. Execute reads all five parameters with the
 * same defaults as the property class and validates them together. It converts the border mode to
 * OpenCV's BorderTypes and calls Cv2.GaussianBlur. If anything throws after the output is
 * allocated, the output is disposed.
 */
using OpenCvSharp;
using Size = OpenCvSharp.Size;

namespace OpenCVStudio_v0;

/// <summary>
/// Выполняет гауссово размытие входного изображения.
/// </summary>
public sealed class GaussianBlurExecutor : IImageBlockExecutor
{
    /// <summary>
    /// Duplicates the limits in GaussianBlurBlockProperties; the two pairs must change together.
    /// </summary>
    private const int MinimumKernelSize = 1;
    private const int MaximumKernelSize = 999;

    /// <summary>
    /// Внутренний тип блока.
    /// </summary>
    public string BlockType => "GaussianBlur";

    /// <summary>
    /// Применяет гауссово размытие к входному изображению.
    /// </summary>
    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        ArgumentNullException.ThrowIfNull(input);
        ArgumentNullException.ThrowIfNull(block);
        ArgumentNullException.ThrowIfNull(projectManager);

        if (input.Empty())
            throw new ArgumentException(
                "В блок гауссова размытия передано пустое изображение.",
                nameof(input));

        int kernelWidth = projectManager.GetBlockParameter(
            block.Id,
            "KernelWidth",
            5);

        int kernelHeight = projectManager.GetBlockParameter(
            block.Id,
            "KernelHeight",
            5);

        double sigmaX = projectManager.GetBlockParameter(
            block.Id,
            "SigmaX",
            0.0);

        double sigmaY = projectManager.GetBlockParameter(
            block.Id,
            "SigmaY",
            0.0);

        RotateBorderMode borderMode = projectManager.GetBlockParameter(
            block.Id,
            "BorderMode",
            RotateBorderMode.Reflect101);

        // Values are read straight from the project rather than through the property object, so
        // they are checked again here; an even or out-of-range size throws before any Mat is
        // allocated.
        ValidateParameters(
            kernelWidth,
            kernelHeight,
            sigmaX,
            sigmaY,
            borderMode);

        var result = new Mat();

        try
        {
            // With the defaults this is a 5 × 5 kernel with both sigmas 0 and Reflect101 borders.
            Cv2.GaussianBlur(
                input,
                result,
                new Size(kernelWidth, kernelHeight),
                sigmaX,
                sigmaY,
                ConvertBorderMode(borderMode));

            if (result.Empty())
                throw new InvalidOperationException(
                    "Гауссов фильтр вернул пустое изображение.");

            return result;
        }
        catch
        {
            // Releases the native buffer of the unreturned result before the exception propagates.
            result.Dispose();
            throw;
        }
    }

    private static BorderTypes ConvertBorderMode(RotateBorderMode borderMode)
    {
        // Maps each of the four application border modes to the OpenCV value of the same name; any
        // other value throws, so a member added to RotateBorderMode needs a case here as well.
        return borderMode switch
        {
            RotateBorderMode.Constant => BorderTypes.Constant,
            RotateBorderMode.Replicate => BorderTypes.Replicate,
            RotateBorderMode.Reflect => BorderTypes.Reflect,
            RotateBorderMode.Reflect101 => BorderTypes.Reflect101,
            _ => throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим обработки границ.")
        };
    }

    private static void ValidateParameters(
        int kernelWidth,
        int kernelHeight,
        double sigmaX,
        double sigmaY,
        RotateBorderMode borderMode)
    {
        ValidateKernelSize(kernelWidth, nameof(kernelWidth));
        ValidateKernelSize(kernelHeight, nameof(kernelHeight));

        ValidateSigma(sigmaX, nameof(sigmaX));
        ValidateSigma(sigmaY, nameof(sigmaY));

        if (!Enum.IsDefined(borderMode))
            throw new ArgumentOutOfRangeException(
                nameof(borderMode),
                borderMode,
                "Неизвестный режим обработки границ.");
    }

    private static void ValidateKernelSize(int value, string parameterName)
    {
        // Exceptions here carry the parameter name, kernelWidth or kernelHeight, so the exception
        // identifies the failing side even though the message text is the same for both.
        if (value < MinimumKernelSize || value > MaximumKernelSize)
            throw new ArgumentOutOfRangeException(
                parameterName,
                value,
                $"Размер ядра должен быть от {MinimumKernelSize} до {MaximumKernelSize}.");

        if (value % 2 == 0)
            throw new ArgumentException(
                "Размер ядра должен быть нечётным.",
                parameterName);
    }

    private static void ValidateSigma(double value, string parameterName)
    {
        // NaN and infinities are tested first because comparisons with NaN are false and would
        // pass the range test.
        if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.0 || value > 10000.0)
            throw new ArgumentOutOfRangeException(
                parameterName,
                value,
                "Sigma должна быть от 0 до 10000.");
    }
}
