/*
 * Delegate for monitor deletion, where the monitor is identified by the pair of host id and
 * template id.
 */
namespace ServerManagerLibrary
{
    public delegate void MonitorDeletedEventDelegate(uint hostId, uint templateId);
}
