namespace ServerManager.Lib.Templates.ServerMonitors.Process
{
    /// <summary>
    /// What a process monitor does: alert when the process is stopped or running, or start/stop it and alert.
    /// </summary>
    public enum ProcessOptions : byte
    {
        FIRE_STOPPED,
        START_AND_FIRE,
        FIRE_RUNNING,
        STOP_AND_FIRE
    }
}
