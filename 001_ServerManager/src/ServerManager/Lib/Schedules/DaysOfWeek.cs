using System;

namespace ServerManager.Lib.Schedules
{
    /// <summary>
    /// A set of weekdays, one bit each: 0x01 Sunday up to 0x40 Saturday.
    /// </summary>
    [Flags]
    public enum DaysOfWeek : byte
    {
        None = 0x00,
        Sunday = 0x01,
        Monday = 0x02,
        Tuesday = 0x04,
        Wednesday = 0x08,
        Thursday = 0x10,
        Friday = 0x20,
        Saturday = 0x40,
    }
}
