/*
 * Turns an image of one to four channels into a single-channel 8-bit mask with Cv2.InRange. It
 * reads the same eight bound parameters and defaults that InRangeBlockProperties edits. Bounds are
 * validated only for the channels the image has, then packed into two four-component Scalars. The
 * mask is a new Mat returned to the caller, and it is disposed here only if the call fails.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Блок InRange.
///
/// Проверяет попадание значений пикселей в заданный диапазон по каждому каналу
/// и формирует бинарную маску. Поддержка от 1 до 4 каналов: BGR (B, G, R),
/// HSV (H, S, V), серое (Gray) и при необходимости Alpha.
/// </summary>
public sealed class InRangeExecutor : IImageBlockExecutor
{
    public string BlockType => "InRange";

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
            throw new ArgumentException("В блок InRange передано пустое изображение.", nameof(input));
        }

        double lower0 = projectManager.GetBlockParameter(block.Id, "Lower0", 0d);
        double lower1 = projectManager.GetBlockParameter(block.Id, "Lower1", 0d);
        double lower2 = projectManager.GetBlockParameter(block.Id, "Lower2", 0d);
        double lower3 = projectManager.GetBlockParameter(block.Id, "Lower3", 0d);

        double upper0 = projectManager.GetBlockParameter(block.Id, "Upper0", 255d);
        double upper1 = projectManager.GetBlockParameter(block.Id, "Upper1", 255d);
        double upper2 = projectManager.GetBlockParameter(block.Id, "Upper2", 255d);
        double upper3 = projectManager.GetBlockParameter(block.Id, "Upper3", 255d);

        // Validation runs before any Mat is allocated, so a rejected parameter leaves nothing to
        // dispose.
        ValidateParameters(
            input,
            lower0,
            lower1,
            lower2,
            lower3,
            upper0,
            upper1,
            upper2,
            upper3,
            block);

        // Each Scalar always carries four values, but Cv2.InRange uses only as many as the input
        // has channels. Lower3 and Upper3 therefore matter only for four-channel images.
        Scalar lower = new Scalar(lower0, lower1, lower2, lower3);
        Scalar upper = new Scalar(upper0, upper1, upper2, upper3);

        Mat output = new Mat();

        try
        {
            // A pixel becomes 255 only when every channel lies within its bounds, ends included;
            // otherwise it becomes 0. Example: BGR (10, 200, 50) with bounds (0, 0, 0) to (255,
            // 255, 100) gives 255, but with R at 150 it gives 0.
            Cv2.InRange(input, lower, upper, output);

            if (output.Empty())
            {
                throw new InvalidOperationException(
                    $"Блок «{block.Name}» вернул пустую маску.");
            }

            return output;
        }
        catch
        {
            output.Dispose();
            throw;
        }
    }

    private static void ValidateParameters(
        Mat input,
        double lower0,
        double lower1,
        double lower2,
        double lower3,
        double upper0,
        double upper1,
        double upper2,
        double upper3,
        ProjectBlock block)
    {
        int channels = input.Channels();

        if (channels < 1 || channels > 4)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}» поддерживает изображения от 1 до 4 каналов.\n\n" +
                $"Получено каналов: {channels}");
        }

        // Channel 0 is always checked and higher channels only when present, so leftover channel-3
        // bounds cannot fail a three-channel image.
        ValidateRange(lower0, upper0, "канал 0", block);

        if (channels >= 2)
        {
            ValidateRange(lower1, upper1, "канал 1", block);
        }

        if (channels >= 3)
        {
            ValidateRange(lower2, upper2, "канал 2", block);
        }

        if (channels >= 4)
        {
            ValidateRange(lower3, upper3, "канал 3", block);
        }
    }

    private static void ValidateRange(
        double lower,
        double upper,
        string channelName,
        ProjectBlock block)
    {
        // NaN needs its own test because every comparison with NaN is false, so the lower > upper
        // check below would let it through.
        if (double.IsNaN(lower) || double.IsInfinity(lower))
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: нижняя граница для {channelName} должна быть конечным числом.");
        }

        if (double.IsNaN(upper) || double.IsInfinity(upper))
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: верхняя граница для {channelName} должна быть конечным числом.");
        }

        // Equal bounds are allowed and select exactly one value, for example 128 to 128.
        if (lower > upper)
        {
            throw new InvalidOperationException(
                $"Блок «{block.Name}»: нижняя граница для {channelName} " +
                $"не может быть больше верхней.\n\n" +
                $"Нижняя граница: {lower}\n" +
                $"Верхняя граница: {upper}");
        }
    }
}
