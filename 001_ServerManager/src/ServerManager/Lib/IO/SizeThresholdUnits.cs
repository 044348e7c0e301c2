/*
 * Units for a size threshold; Bytes is 0, and Percent is relative rather than an absolute size.
 */
namespace ServerManager.Lib.IO
{
    public enum SizeThresholdUnits : byte
    {
        Bytes,
        KB,        
        MB,        
        GB,
        Percent
    }
}
