namespace ServerManager.Lib.Logs.EventLogs.Entries.Logon
{
    /// <summary>
    /// Logon type numbers as they appear in logon events. 0, 1 and 6 have no member, so casting a
    /// raw value can produce an undefined enum value.
    /// </summary>
    public enum LogonTypes : byte
    {
        Interactive      = 2, // User logged on to this computer.

        Network          = 3, // User logged on to this computer from the network.

        Batch            = 4, // Scheduled task.

        Service          = 5, // Service started by the Service Control Manager.

        Unlock           = 7, // Workstation was unlocked.

        NetworkClearText = 8, // Network logon with credentials sent in clear text. Most often indicates a logon to IIS with "basic authentication."

        NewCredentials   = 9, // A caller cloned its current token and specified new credentials for outbound connections. 

        RemoteInteractive  = 10, // Terminal Services session that is both remote and interactive.

        CachedInteractive  = 11 // Attempt to use the cached credentials without going out across the network.
    }
}
