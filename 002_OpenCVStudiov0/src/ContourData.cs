/*
 * Holds contours and their hierarchy; null arguments become empty arrays, so Count and IsEmpty
 * never see null and count contours only.
 */
using System;
using OpenCvSharp;
using Point = OpenCvSharp.Point;

namespace OpenCVStudio_v0;

public sealed class ContourData
{
    public Point[][] Contours { get; }

    public HierarchyIndex[] Hierarchy { get; }

    public int Count => Contours.Length;

    public bool IsEmpty => Contours.Length == 0;

    public ContourData(Point[][] contours, HierarchyIndex[] hierarchy)
    {
        Contours = contours ?? Array.Empty<Point[]>();
        Hierarchy = hierarchy ?? Array.Empty<HierarchyIndex>();
    }
}
