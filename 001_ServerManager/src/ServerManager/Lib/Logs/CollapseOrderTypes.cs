/*
 * Collapse order in a byte: Latest is 0, the default, and Oldest is 1.
 */
namespace ServerManager.Lib.Logs
{
    public enum CollapseOrderTypes : byte
    {
        Latest,

        Oldest
    }
}
