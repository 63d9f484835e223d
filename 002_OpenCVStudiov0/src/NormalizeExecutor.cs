/*
 * Rescales an image with Cv2.Normalize, using the mode, Alpha and Beta stored for the block, after
 * checking that they fit the chosen mode. The result is a new Mat handed to the caller; if
 * normalization fails, it is released and the exception is rethrown.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed partial class NormalizeExecutor : IImageBlockExecutor
{
    public string BlockType => "Normalize";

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
                "В блок нормализации передано пустое изображение.",
                nameof(input));

        var mode = projectManager.GetBlockParameter(
            block.Id,
            "Mode",
            NormalizeMode.MinMax);

        var alpha = projectManager.GetBlockParameter(
            block.Id,
            "Alpha",
            0.0);

        var beta = projectManager.GetBlockParameter(
            block.Id,
            "Beta",
            255.0);

        ValidateParameters(mode, alpha, beta);

        var normType = ConvertNormalizeMode(mode);

        var output = new Mat();

        try
        {
            // In MinMax the smallest input value maps to Alpha and the largest to Beta. With
            // values 10..60, Alpha 0 and Beta 255, 10 becomes 0, 60 becomes 255 and 35 becomes
            // 127.5, rounded in an 8-bit result. In L1 and L2, Alpha is the target norm and OpenCV
            // ignores Beta.
            Cv2.Normalize(
                input,
                output,
                alpha,
                beta,
                normType);

            if (output.Empty())
                throw new InvalidOperationException(
                    "Normalize вернул пустое изображение.");

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Maps the three supported modes onto NormTypes; any other NormalizeMode value throws
    /// ArgumentOutOfRangeException when the block runs.
    /// </summary>
    private static NormTypes ConvertNormalizeMode(
        NormalizeMode mode)
    {
        return mode switch
        {
            NormalizeMode.MinMax =>
                NormTypes.MinMax,

            NormalizeMode.L1 =>
                NormTypes.L1,

            NormalizeMode.L2 =>
                NormTypes.L2,

            _ => throw new ArgumentOutOfRangeException(
                nameof(mode),
                mode,
                "Неизвестный режим нормализации.")
        };
    }

    /// <summary>
    /// NaN and infinite values are rejected first. MinMax needs Beta strictly above Alpha, so Alpha
    /// 0 with Beta 0 throws. The other modes need a non-negative Alpha and set no limit on Beta.
    /// </summary>
    private static void ValidateParameters(
        NormalizeMode mode,
        double alpha,
        double beta)
    {
        if (double.IsNaN(alpha) ||
            double.IsInfinity(alpha))
        {
            throw new ArgumentException(
                "Alpha содержит недопустимое значение.");
        }

        if (double.IsNaN(beta) ||
            double.IsInfinity(beta))
        {
            throw new ArgumentException(
                "Beta содержит недопустимое значение.");
        }

        if (mode == NormalizeMode.MinMax &&
            beta <= alpha)
        {
            throw new ArgumentException(
                "При режиме MinMax значение Beta должно быть больше Alpha.");
        }

        if (mode != NormalizeMode.MinMax &&
            alpha < 0.0)
        {
            throw new ArgumentException(
                "Для режимов L1 и L2 значение Alpha не должно быть отрицательным.");
        }
    }
}
