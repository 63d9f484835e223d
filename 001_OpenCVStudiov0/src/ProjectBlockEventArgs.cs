using System;

namespace OpenCVStudio_v0;

/// <summary>
/// Event data carrying the block that was added, selected or requested.
/// </summary>
public sealed class ProjectBlockEventArgs : EventArgs
{
    /// <summary>
    /// Блок проекта, с которым связано событие.
    /// </summary>
    public ProjectBlock Block { get; init; }
}
