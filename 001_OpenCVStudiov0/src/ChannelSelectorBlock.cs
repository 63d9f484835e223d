namespace OpenCVStudio_v0;

/// <summary>
/// Only FirstChannel and SecondChannel can be edited. Every other member is get-only text shown in
/// the grid.
/// </summary>
public sealed partial class ChannelSelectorBlockProperties
{
}

internal sealed partial class ChannelSelectorExecutor
    : ITwoOutputPipelineBlockExecutor
{
}
