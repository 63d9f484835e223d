/*
 * Holds a transformation matrix as immutable values, together with a score and its shift, angle
 * and scale components. Only the matrix is checked, for null, and the class itself never disposes
 * it.
 */
using OpenCvSharp;

namespace OpenCVStudio_v0;

/// <summary>
/// Матрица трансформации с оценкой и параметрами сдвига, поворота и масштаба.
/// </summary>
public sealed class TransformMatrixData
{
    public Mat Matrix { get; }
    public double Score { get; }
    public double ShiftX { get; }
    public double ShiftY { get; }
    public double Angle { get; }
    public double Scale { get; }

    public TransformMatrixData(
        Mat matrix,
        double score,
        double shiftX,
        double shiftY,
        double angle,
        double scale)
    {
        Matrix = matrix ?? throw new ArgumentNullException(nameof(matrix));
        Score = score;
        ShiftX = shiftX;
        ShiftY = shiftY;
        Angle = angle;
        Scale = scale;
    }
}
