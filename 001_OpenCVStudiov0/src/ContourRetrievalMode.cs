namespace OpenCVStudio_v0;

/// <summary>
/// Explicit numbers keep saved retrieval modes stable.
/// </summary>
public enum ContourRetrievalMode
{
    External = 0,
    List = 1,
    CComp = 2,
    Tree = 3
}
