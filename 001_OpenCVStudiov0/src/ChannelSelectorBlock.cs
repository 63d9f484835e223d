namespace OpenCVStudio_v0;

/// <summary>
/// Only FirstChannel and SecondChannel can be edited. Every other member is get-only text shown in
/// the grid.
/// </summary>
public sealed class ChannelSelectorBlockProperties
{
    public string FunctionName { get; }

    public string Description { get; }

    public string InputDescription { get; }

    public string OutputDescription { get; }

    public string Requirements { get; }

    public string Parameters { get; }

    public ChannelSelectionMode FirstChannel { get; set; }

    public ChannelSelectionMode SecondChannel { get; set; }

    public string FirstChannelDescription { get; }

    public string SecondChannelDescription { get; }

    public string MissingSecondImageBehavior { get; }

    public string InputCount { get; }
}

internal sealed partial class ChannelSelectorExecutor
    : ITwoOutputPipelineBlockExecutor
{
    /// <summary>
    /// Forwarded from ChannelSelectorBlock so the executor and its block share one type key.
    /// </summary>
    public string BlockType =>
        ChannelSelectorBlock.BlockType;
}
