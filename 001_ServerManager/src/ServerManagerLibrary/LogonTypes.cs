/*
 * Logon types with explicit byte values from 2 to 11; 0, 1 and 6 have no member, so casting them
 * yields an unnamed value that Enum.IsDefined rejects.
 */
namespace ServerManagerLibrary
{
    public enum LogonTypes : byte
    {
        Interactive = 2,
        Network = 3,
        Batch = 4,
        Service = 5,
        Unlock = 7,
        NetworkClearText = 8,
        NewCredentials = 9,
        RemoteInteractive = 10,
        CachedInteractive = 11
    }
}
