namespace OpenCVStudio_v0;

/// <summary>
/// Values go up in steps of 10, which leaves room to add categories between existing ones without
/// renumbering.
/// </summary>
public enum BlockCategory
{
    InputOutput = 10,
    ColorChannels = 20,
    ImageGeometry = 30,
    Filtering = 40,
    GradientsEdges = 50,
    Thresholding = 60,
    Morphology = 70,
    SingleImageMath = 80,
    TwoImageMath = 90,
    HistogramContrast = 100,
    Statistics = 110,
    Contours = 120,
    ContourGeometry = 130,
    Segmentation = 140,
    Registration = 150,
    GeometricTransforms = 160,
    MultiImage = 170,
    Diagnostics = 180
}
