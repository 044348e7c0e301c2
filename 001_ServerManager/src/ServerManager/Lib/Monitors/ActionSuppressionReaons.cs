namespace ServerManager.Lib.Monitors
{
    /// <summary>
    /// Why SaveTriggerState asks that a monitor's trigger actions be suppressed.
    /// </summary>
    public enum ActionSuppressionReaons
    {
        None,
        GroupIsTriggered,
        HostIsTriggered
    }
}
