/*
 * Applies OpenCV's non-local means denoising to the input using the H, template window and search
 * window values stored for the block, and returns the result as a new Mat for the caller to
 * dispose.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class FastNlMeansDenoisingExecutor : IImageBlockExecutor
{
    public string BlockType =>
        "FastNlMeansDenoising";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        if (input.Empty())
        {
            throw new InvalidOperationException(
                "FastNlMeansDenoising: изображение пустое.");
        }

        // Parameters are used as stored, with defaults 10, 7 and 21. Their ranges are enforced
        // only by the block's property setters.
        var h = projectManager.GetBlockParameter(
            block.Id,
            "H",
            10f);

        var templateWindowSize =
            projectManager.GetBlockParameter(
                block.Id,
                "TemplateWindowSize",
                7);

        var searchWindowSize =
            projectManager.GetBlockParameter(
                block.Id,
                "SearchWindowSize",
                21);

        var output = new Mat();

        // The result goes into output and is returned as is; no empty-result check is made.
        Cv2.FastNlMeansDenoising(
            input,
            output,
            h,
            templateWindowSize,
            searchWindowSize);

        return output;
    }
}
