/*
 * Filters the input with one of several fixed 3 by 3 kernels, chosen by the block's Kernel
 * parameter. CreateKernel builds the float kernel Mat, and Execute disposes it after Cv2.Filter2D.
 * The new output Mat is returned to the caller.
 */
using System;
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class Filter2DExecutor : IImageBlockExecutor
{
    public string BlockType => "Filter2D";

    public Mat Execute(
        Mat input,
        ProjectBlock block,
        ProjectManager projectManager)
    {
        if (input == null)
            throw new ArgumentNullException(nameof(input));

        if (input.Empty())
            throw new InvalidOperationException(
                "Filter2D: изображение пустое.");

        var type = projectManager.GetBlockParameter(
            block.Id,
            "Kernel",
            Filter2DKernel.Identity);

        using var kernel = CreateKernel(type);

        var output = new Mat();

        // Depth -1 keeps the output at the input's depth. On 8-bit images, values outside 0..255,
        // such as negative edge responses, are saturated.
        Cv2.Filter2D(
            input,
            output,
            -1,
            kernel);

        return output;
    }

    private static Mat CreateKernel(
        Filter2DKernel type)
    {
        var mat = new Mat(3, 3, MatType.CV_32FC1);

        // The Blur, Sharpen and Emboss weights each sum to 1, which keeps the brightness of flat
        // areas. Edge sums to 0, so a uniform region becomes 0. Any other enum value falls through
        // to the identity kernel, which reproduces the image.
        var data = type switch
        {
            Filter2DKernel.Blur3x3 =>
                new float[]
                {
                    1f / 9f, 1f / 9f, 1f / 9f,
                    1f / 9f, 1f / 9f, 1f / 9f,
                    1f / 9f, 1f / 9f, 1f / 9f
                },

            Filter2DKernel.Sharpen =>
                new float[]
                {
                     0, -1,  0,
                    -1,  5, -1,
                     0, -1,  0
                },

            Filter2DKernel.Edge =>
                new float[]
                {
                    -1, -1, -1,
                    -1,  8, -1,
                    -1, -1, -1
                },

            Filter2DKernel.Emboss =>
                new float[]
                {
                    -2, -1,  0,
                    -1,  1,  1,
                     0,  1,  2
                },

            _ =>
                new float[]
                {
                     0, 0, 0,
                     0, 1, 0,
                     0, 0, 0
                }
        };

        // The matrix is filled row by row, so data index y * 3 + x lands at row y, column x. For
        // Sharpen, index 4 is the centre weight 5.
        for (int y = 0; y < 3; y++)
        {
            for (int x = 0; x < 3; x++)
            {
                mat.Set(y, x, data[y * 3 + x]);
            }
        }

        return mat;
    }
}
