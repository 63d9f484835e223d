namespace OpenCVStudio_v0;

/// <summary>
/// Values map one-to-one onto ThinningTypes in ThinningExecutor; any other value throws there.
/// </summary>
public enum ThinningAlgorithmMode
{
    ZhangSuen = 0,
    GuoHall = 1
}
