using System.ComponentModel;

namespace OpenCVStudio_v0;

/// <summary>
/// ClipLimit bounds how much each tile's histogram may amplify contrast. The image is split into
/// TileGridWidth × TileGridHeight tiles; for example, 8 × 8 gives 64 tiles.
/// </summary>
public sealed partial class ClaheBlockProperties
{
}

public sealed partial class ClaheExecutor : IImageBlockExecutor
{
}
