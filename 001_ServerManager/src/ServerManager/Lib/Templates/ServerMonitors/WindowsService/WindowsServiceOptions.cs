namespace ServerManager.Lib.Templates.ServerMonitors.WindowsService
{
    /// <summary>
    /// What a Windows service monitor does: alert when the service is stopped or running, or start/stop it and alert.
    /// </summary>
    public enum WindowsServiceOptions : byte
    {
        FIRE_STOPPED,
        START_AND_FIRE,
        FIRE_RUNNING,
        STOP_AND_FIRE
    }
}
