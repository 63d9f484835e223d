using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// One enclosing circle per contour, in contour order.
    /// </summary>
    public sealed class MinEnclosingCircleData
    {
        public EnclosingCircle[] Circles { get; init; }

        public int Count => Circles.Length;
    }
}
