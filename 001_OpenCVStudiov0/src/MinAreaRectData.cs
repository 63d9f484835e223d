using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// One rotated rectangle per contour, in the same order as the contour list.
    /// </summary>
    public sealed class MinAreaRectData
    {
        public RotatedRect[] Rectangles { get; init; }

        public int Count => Rectangles.Length;

        public bool IsEmpty => Count == 0;

        /// <summary>
        /// An index outside 0..Count-1 throws instead of returning a default rectangle.
        /// </summary>
        public RotatedRect GetRectangle(
            int contourIndex)
        {
            if (contourIndex < 0 ||
                contourIndex >= Count)
            {
                throw new ApplicationException(
                    "Некорректный индекс " +
                    "прямоугольника.");
            }

            return Rectangles[contourIndex];
        }

        public Point2f[] GetPoints(
            int contourIndex)
        {
            RotatedRect rectangle =
                GetRectangle(contourIndex);

            return rectangle.Points();
        }

        /// <summary>
        /// The area is computed as width times height of the rotated size. For example, 4 × 2.5 =
        /// 10.
        /// </summary>
        public double GetArea(
            int contourIndex)
        {
            RotatedRect rectangle =
                GetRectangle(contourIndex);

            return rectangle.Size.Width *
                   rectangle.Size.Height;
        }
    }
}
