using OpenCvSharp;

namespace OpenCVStudio_v0
{
    /// <summary>
    /// Представляет минимальную описывающую окружность объекта.
    /// </summary>
    public sealed class EnclosingCircle
    {
        /// <summary>
        /// Создаёт минимальную описывающую окружность.
        /// </summary>
        /// <param name="center">Координаты центра окружности.</param>
        /// <param name="radius">Радиус окружности.</param>
        public EnclosingCircle(Point2f center, float radius)
        {
            // Values are stored as they are and cannot change afterwards; the radius is not
            // checked.
            Center = center;
            Radius = radius;
        }

        /// <summary>
        /// Возвращает координаты центра описывающей окружности.
        /// </summary>
        public Point2f Center { get; }

        /// <summary>
        /// Возвращает радиус описывающей окружности.
        /// </summary>
        public float Radius { get; }
    }
}
