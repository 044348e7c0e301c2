namespace ServerManagerLibrary
{
    /// <summary>
    /// States of a log read, stored as a byte.
    /// </summary>
    public enum LogReaderStates : byte
    {
        // read current
        READ,

        // read current status
        READ_STATUS,

        // have the latest reads
        READ_COMPLETE,

        // returned/stored error
        ERROR
    }
}
