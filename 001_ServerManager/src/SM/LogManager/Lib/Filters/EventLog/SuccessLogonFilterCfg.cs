using System.IO;

namespace SM.LogManager.Lib.Filters.EventLog
{
	/// <summary>
	/// A filter of successful logons: the event types (a bit mask), the user and client
	/// workstation patterns, the logon type (used only when flagged valid) and the grouping.
	/// </summary>
	public class SuccessLogonFilterCfg : BaseFilterCfg
	{
		readonly uint types;
		readonly string user;
		readonly string clientWorkstation;
		readonly bool logonTypeIsValid;
		readonly byte logonType;
		readonly string groupBy;

		public SuccessLogonFilterCfg(uint id, BinaryReader br) : base(id, br)
		{
			types = br.ReadUInt32();
			user = br.ReadString();
			clientWorkstation = br.ReadString();
			logonTypeIsValid = br.ReadBoolean();
			logonType = br.ReadByte();
			groupBy = br.ReadString();
		}

		public uint Types { get { return types; } }
		public string User { get { return user; } }
		public string ClientWorkstation { get { return clientWorkstation; } }
		public bool LogonTypeIsValid { get { return logonTypeIsValid; } }
		public byte LogonType { get { return logonType; } }
		public string GroupBy { get { return groupBy; } }

		public override FilterType Type { get { return FilterType.EVENT_LOG_SUCCESS_LOGON; } }
	}
}
