/*
 * Runs OpenCV's colour non-local means denoising on the input, using four parameters read from the
 * block's stored settings, and returns a new Mat that the caller owns.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class FastNlMeansDenoisingColoredExecutor
    : IImageBlockExecutor
{
    public string BlockType =>
        "FastNlMeansDenoisingColored";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        // An empty input throws InvalidOperationException here, while a null input throws
        // ArgumentNullException above.
        if (input.Empty())
        {
            throw new InvalidOperationException(
                "FastNlMeansDenoisingColored: изображение пустое.");
        }

        // No range checks happen here; values are used as stored. The setters in
        // FastNlMeansDenoisingColoredBlockProperties keep strengths non-negative and window sizes
        // odd and at least 3.
        var h = projectManager.GetBlockParameter(
            block.Id,
            "H",
            10f);

        var hColor = projectManager.GetBlockParameter(
            block.Id,
            "HColor",
            10f);

        var templateWindowSize = projectManager.GetBlockParameter(
            block.Id,
            "TemplateWindowSize",
            7);

        var searchWindowSize = projectManager.GetBlockParameter(
            block.Id,
            "SearchWindowSize",
            21);

        // The new output Mat goes to the caller, who disposes it; if the call throws, it is
        // disposed here.
        var output = new Mat();

        try
        {
            // h controls luminance smoothing and hColor controls colour smoothing. Larger values
            // remove more noise but also more detail.
            Cv2.FastNlMeansDenoisingColored(
                input,
                output,
                h,
                hColor,
                templateWindowSize,
                searchWindowSize);
        }
        catch
        {
            output.Dispose();
            throw;
        }

        return output;
    }
}
