/*
 * Applies a 256-entry lookup table to an image. Execute reads mode, gamma and threshold from the
 * project, and CreateLut fills a 1 × 256 single-channel 8-bit table from them. Cv2.LUT then maps
 * each element of the input through the table into a new Mat. The table is disposed by the using
 * declaration; the result goes to the caller and is disposed here only if Cv2.LUT throws.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок Lut.
/// Применяет таблицу поиска к входному изображению.
/// Maps each 8-bit value through a 256-entry table that is built from the mode.
/// </summary>
public sealed partial class LutExecutor : IImageBlockExecutor
{
    public string BlockType => "Lut";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        if (input.Empty())
            throw new InvalidOperationException(
                "LUT: входное изображение пустое.");

        LutMode mode =
            projectManager.GetBlockParameter(
                block.Id,
                "Mode",
                LutMode.Identity);

        double gamma =
            projectManager.GetBlockParameter(
                block.Id,
                "Gamma",
                1.0d);

        int threshold =
            projectManager.GetBlockParameter(
                block.Id,
                "Threshold",
                128);

        using Mat lut = CreateLut(
            mode,
            gamma,
            threshold);

        // The result is a new Mat owned by the caller; if Cv2.LUT throws, it is disposed here.
        Mat result = new Mat();

        try
        {
            // The single-channel table is applied to every channel of the input.
            Cv2.LUT(
                input,
                lut,
                result);
        }
        catch
        {
            result.Dispose();
            throw;
        }

        return result;
    }

    private static Mat CreateLut(
        LutMode mode,
        double gamma,
        int threshold)
    {
        Mat lut =
            new Mat(
                1,
                256,
                MatType.CV_8UC1);

        for (int i = 0; i < 256; i++)
        {
            byte value;

            switch (mode)
            {
                case LutMode.Invert:
                    value = (byte)(255 - i);
                    break;

                case LutMode.Gamma:
                    // Example with gamma 2: i = 128 gives (128/255)² × 255 ≈ 64.25, and the cast
                    // truncates it to 64.
                    value = (byte)Math.Clamp(
                        Math.Pow(i / 255.0, gamma) * 255.0,
                        0,
                        255);
                    break;

                case LutMode.Threshold:
                    // Example with threshold 128: 127 maps to 0 and 128 maps to 255.
                    value = (byte)(i >= threshold ? 255 : 0);
                    break;

                default:
                    // Identity, and any mode value without its own case, leaves every level
                    // unchanged.
                    value = (byte)i;
                    break;
            }

            lut.Set(0, i, value);
        }

        return lut;
    }
}
