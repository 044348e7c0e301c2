namespace ServerManager.Lib.Templates.ServerMonitors
{
    /// <summary>
    /// The unit of the period over which a server monitor counts its failures; stored as one byte, shown in this order.
    /// </summary>
    public enum ErrorRateUnits : byte
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
