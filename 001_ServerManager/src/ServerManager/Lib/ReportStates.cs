using System;

namespace ServerManager.Lib.Reports
{
    /// <summary>
    /// State of a report run. Stored as a byte; states from Trouble up are failures.
    /// </summary>
    public enum ReportStates : byte
    {
        Initialized = 0,
        Clear = 1,
        Idle = 2,
        Running = 3,
        Disabled = 4,
        Unknown = 5,
        Trouble = 6,
        Error = 7,
    }
}
