/*
 * Holds one point array per hull; a null argument becomes an empty array, so Count is then 0.
 */
using System;
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

public sealed partial class ConvexHullData
{
    public Point[][] Hulls { get; }

    public int Count => Hulls.Length;

    public ConvexHullData(Point[][] hulls)
    {
        Hulls = hulls ?? Array.Empty<Point[]>();
    }
}
