namespace ServerManager.Lib.Templates.ServerMonitors.SnmpGet
{
    /// <summary>
    /// The type an SNMP GET value is compared as; stored as one byte, in the order of the editor's list.
    /// </summary>
    public enum DataTypes : byte
    {
        Int32,
        UInt32,
        UInt64,
        String,
        TimeSpan
    }
}
