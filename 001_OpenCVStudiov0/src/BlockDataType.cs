namespace OpenCVStudio_v0;

/// <summary>
/// No explicit values, so inserting a member shifts every later value.
/// </summary>
public enum BlockDataType
{
    None,
    Image,
    GrayImage,
    BinaryMask,
    TwoImages,
    ImageCollection,

    ChannelCollection,
    Kernel,
    TransformMatrix,
    Contours,
    Points,
    Histogram,
    ConnectedComponents,
    Number,
    Scalar,
    Rectangle,
    RotatedRectangle
}
