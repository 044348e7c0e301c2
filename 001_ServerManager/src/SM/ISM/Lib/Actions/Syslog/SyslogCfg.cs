using System;
using System.IO;
using ServerManager.Lib.Logging;

namespace SM.ISM.Lib.Actions.Syslog
{
	public class SyslogCfg : BaseISMActionCfg
	{
		public const string SYSLOG = "Syslog";

		protected string host;
		protected ushort port;
		protected Facility facility;
		protected Priority errorPriority;
		protected string errorMessage;
		protected Priority okPriority;
		protected string okMessage;

		public SyslogCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			host = br.ReadString();
			port = br.ReadUInt16();
			facility = (Facility)br.ReadByte();
			errorPriority = (Priority)br.ReadByte();
			errorMessage = br.ReadString();
			okPriority = (Priority)br.ReadByte();
			okMessage = br.ReadString();
		}

		public string Host { get { return host; } }
		public ushort Port { get { return port; } }
		public Facility Facility { get { return facility; } }
		public Priority ErrorPriority { get { return errorPriority; } }
		public string ErrorMessage { get { return errorMessage; } }
		public Priority OkPriority { get { return okPriority; } }
		public string OkMessage { get { return okMessage; } }
		public override string Type { get { return SYSLOG; } }
	}
}
