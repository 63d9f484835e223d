/*
 * Identifies the executor for ConvexHull pipeline blocks by its block type string.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

internal sealed partial class ConvexHullExecutor
    : IPipelineBlockExecutor
{
    public string BlockType =>
        "ConvexHull";
}
