using System;

namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// State of a monitor result. Stored as a byte (state files, history tables, IPC), and ranked by
    /// value: a collection takes the highest state of its items, and every state above OK is a
    /// problem. Append new states rather than renumbering.
    /// </summary>
    public enum MonitorStates : byte
    {
        Initialized = 0,
        Clear = 1,
        Disabled = 2,
        OK = 3,
        Information = 4,
        Unknown = 5,
        Trigger = 6,
        PrevTrigger = 7,
        Warning = 8,
        Unavailable = 9,
        Error = 10,
        Critical = 11,
    }
}
