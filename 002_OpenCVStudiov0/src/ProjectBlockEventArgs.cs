using System;

namespace OpenCVStudio_v0;

/// <summary>
/// Аргументы события, связанного с блоком проекта.
/// </summary>
public sealed class ProjectBlockEventArgs : EventArgs
{
    /// <summary>
    /// Holds the block the event refers to; the constructor does not check it for null.
    /// </summary>
    public ProjectBlockEventArgs(ProjectBlock block)
    {
        Block = block;
    }

    public ProjectBlock Block { get; }
}
