using System.IO;

namespace SM.LogManager.Lib.Reports.EventLogs
{
	/// <summary>
	/// The logon/logoff (logon sessions) report: whether only each user's latest session is listed, then which logon types are included.
	/// </summary>
	public class LogonLogoffReportCfg : BaseSecurityReportCfg
	{
		readonly bool onlyShowLatest;
		readonly bool interactive;
		readonly bool network;
		readonly bool batch;
		readonly bool service;
		readonly bool unlock;
		readonly bool networkClearText;
		readonly bool newCredentials;
		readonly bool remoteInteractive;
		readonly bool cachedInteractive;

		public LogonLogoffReportCfg(byte version, uint id, BinaryReader br) : base(version, id, br)
		{
			onlyShowLatest = br.ReadBoolean();
			interactive = br.ReadBoolean();
			network = br.ReadBoolean();
			batch = br.ReadBoolean();
			service = br.ReadBoolean();
			unlock = br.ReadBoolean();
			networkClearText = br.ReadBoolean();
			newCredentials = br.ReadBoolean();
			remoteInteractive = br.ReadBoolean();
			cachedInteractive = br.ReadBoolean();
		}

		public bool OnlyShowLatest { get { return onlyShowLatest; } }
		public bool Interactive { get { return interactive; } }
		public bool Network { get { return network; } }
		public bool Batch { get { return batch; } }
		public bool Service { get { return service; } }
		public bool Unlock { get { return unlock; } }
		public bool NetworkClearText { get { return networkClearText; } }
		public bool NewCredentials { get { return newCredentials; } }
		public bool RemoteInteractive { get { return remoteInteractive; } }
		public bool CachedInteractive { get { return cachedInteractive; } }

		public override ReportType Type { get { return ReportType.EVENT_LOGS_LOGON_LOGOFF; } }
	}
}
