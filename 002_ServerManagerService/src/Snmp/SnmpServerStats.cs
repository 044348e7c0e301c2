namespace ServerManager.Service.Snmp
{
    /// <summary>
    /// Counts of the SNMP trap server: traps received, and senders in its host cache.
    /// </summary>
    public class SnmpServerStats
    {
        public uint TrapReceiveCount;
        public int ActiveClientCount;
    }
}
