/*
 * Syslog severities in a byte: Emergency is 0 and Debug is 7, so a lower value means more severe.
 */
namespace ServerManager.Lib.Logging
{
    public enum Priority : byte
    {
        Emergency,

        Alert,

        Critical,

        Error,

        Warning,

        Notice,
        
        Info,
        
        Debug
    }
}
