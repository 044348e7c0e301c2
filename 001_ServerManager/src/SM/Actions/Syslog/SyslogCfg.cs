/*
 * Reads a syslog action record after the base name: target host, port, facility, priority and
 * message, in that order.
 */
using System;
using ServerManager.Lib.Actions;
using ServerManager.Lib.Logging;
using System.IO;
namespace SM.Actions.Syslog
{ 
	public class SyslogCfg : BaseActionCfg
	{
		public const string SYSLOG = "Syslog";

		protected string host;
		protected ushort port = 514;
		protected Facility facility = Facility.Local7;
		protected Priority priority = Priority.Alert;
		protected string message;

		public SyslogCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			host = br.ReadString();
			port = br.ReadUInt16();
			// Facility and priority are stored as single bytes and cast directly to their enums.
			// Each field default above is replaced by the value read here.
			facility = (Facility)br.ReadByte();
			priority = (Priority)br.ReadByte();
			message = br.ReadString();
		}


		public string Host { get { return host; } }
		public ushort Port { get { return port; } }
		public Facility Facility { get { return facility; } }
		public Priority Priority { get { return priority; } }
		public string Message { get { return message; } }
		public override string Type { get { return SYSLOG; } }
	}
}
