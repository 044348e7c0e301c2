namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// The codes of the plain commands (no data) the client sends. The last group has no handler
	/// in the service, which answers them with an error.
	/// </summary>
	public enum CommandIds : ushort
	{
		CNCL = SmpConstants.CANCEL,
		LOG_SUBSCRIBE = LoggingConstants.SUBSCRIBE,
		LOG_UNSUBSCRIBE = LoggingConstants.UNSUBSCRIBE,
		SUBSCRIBE_TO_STATS_1 = PulseStatsConstants.SUBSCRIBE,
		UNSUBSCRIBE_FROM_STATS_1 = PulseStatsConstants.UNSUBSCRIBE,
		SUBSCRIBE_TO_SYSLOG_STATS = PulseStatsConstants.SYSLOG_SUBSCRIBE,
		UNSUBSCRIBE_FROM_SYSLOG_STATS = PulseStatsConstants.SYSLOG_UNSUBSCRIBE,
		SUBSCRIBE_TO_RUNNING_MONITOR_LIST = MonitorsConstants.LIST_RUNNING_MONITORS,
		SUBSCRIBE_TO_RUNNING_REPORT_LIST = ReportsConstants.LIST_RUNNING_REPORTS,
		SUBSCRIBE_TO_AUTO_CONFIG_DAT = AutoConfigsConstants.SUBSCRIBE_AUTO_CONFIG_STATE,
		// Sent bare at connect, before the per-report subscriptions (as SUBSCRIBE_TO_AUTO_CONFIG_DAT before the auto
		// configurators'): the report state updates. SummaryReportConstants.SUBSCRIBE names one report.
		SUBSCRIBE_TO_SUMMARY_REPORT = ReportsConstants.SUBSCRIBE_REPORT_STATE,
		RESET_HTML_TEMPLATES = DatConstants.RESET_HTML_TEMPLATES,
		FLUSH_SYSLOG_CACHE = SyslogsConstants.FLUSH_SYSLOG_CACHE,
		FLSH_SNP_CCH = SnmpConstants.FLUSH_SNMP_CACHE,
		IMPORT_DM_LICENSE = LicensingConstants.IMPORT_DM,
		IMPORT_ISM_LICENSE = LicensingConstants.IMPORT_ISM,
		IMPORT_LM_LICENSE = LicensingConstants.IMPORT_LM,
		// The GUI client makes itself known by asking for the configuration: the service answers with every Dat
		// (GET_DATS, command id 0), which IpcClient.Open waits for.
		CLIENT_TYPE_GUI = DatConstants.GET_DATS,
		// Sent once the Dats are in, before the per-monitor subscriptions (as the auto configurators' and reports' state
		// subscriptions before theirs): from then on the service sends the monitor state updates.
		DAT_INIT_COMPLETE = MonitorsConstants.SUBSCRIBE_MONITOR_STATE,

		UPDATE_HTML_FILES = 0x0E82,
		UNSUBSCRIBE_FROM_RUNNING_MONITOR_LIST = 0x0E83,
		UNSUBSCRIBE_FROM_RUNNING_REPORT_LIST = 0x0E84,
	}
}
