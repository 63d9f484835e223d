/*
 * Holds one enclosing circle per contour; a null array is replaced by an empty one, so Count is 0
 * instead of throwing.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

public sealed class MinEnclosingCircleData
{
    public EnclosingCircle[] Circles { get; }

    public int Count => Circles.Length;

    public MinEnclosingCircleData(
        EnclosingCircle[] circles)
    {
        Circles =
            circles ?? Array.Empty<EnclosingCircle>();
    }
}
