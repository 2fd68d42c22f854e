using System;
using System.Collections.Generic;

namespace IXRARIX.Core.Utility
{
    /// <summary>
    /// A task's progress as a progress display reads it: what it shows, the log the task wrote,
    /// and the event that follows each change.
    /// </summary>
    public interface IEventTaskProgress
    {
        event Action Changed;

        string Caption { get; }

        bool IsRunning { get; }

        double Fraction { get; }

        string Message { get; }

        bool IsCycling { get; }

        IReadOnlyList<string> LogLines { get; }
    }
}
