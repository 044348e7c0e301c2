/*
 * Entry flag states in a byte: None is 0, FlagComplete is 1, Flag is 2.
 */
namespace ServerManager.Lib.Logs.Entries
{
    public enum EntryFlags: byte
    {
        None = 0,

        FlagComplete = 1,

        Flag = 2
    }
}
