namespace OpenCVStudio_v0
{
    /// <summary>
    /// Kernel shapes. Anything that is not Ellipse or Cross maps to a rectangle.
    /// </summary>
    public enum MorphologyKernelShape
    {
        Rectangle,
        Ellipse,
        Cross
    }

    /// <summary>
    /// The order here does not need to match OpenCV's MorphTypes, because the executors map each
    /// value by name.
    /// </summary>
    public enum MorphologyOperationMode
    {
        Erode,
        Dilate,
        Open,
        Close,
        Gradient,
        TopHat,
        BlackHat
    }
}
