namespace ZalroTro
{
    /// <summary>
    /// The product a licence is for. ITALicense derives it from the SKU prefix (SM, DM, ELM, TLM,
    /// SLM, ISM), LegacyLicense from the older application name.
    /// </summary>
    public enum Product
    {
        None,
        ServerManager,
        DiskMonitor,
        InternetServerMonitor,
        LogManager,
        EventLogManager,
        TextLogMonitor,
        SyslogServer,

        /// <summary>
        /// The ISM edition as LicensingHelper names it; the same product as InternetServerMonitor.
        /// </summary>
        InfrastructureSecurityMonitor = InternetServerMonitor
    }
}
