using System.IO;

using ServerManager.Lib.Email;
using ServerManager.Lib.Hosts;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Tests the SNMP settings of a host that may not be saved yet: the whole host is sent and the
	/// reply gives the outcome in Response.
	/// </summary>
	public class TestSnmpClientCommand : Command
	{
		readonly HostCfg hostCfg;
		public string Response;

		public TestSnmpClientCommand(HostCfg hostCfg) : base(TestingConstants.TEST_SNMP_CLIENT_CFG)
		{
			this.hostCfg = hostCfg;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			hostCfg.SerializeOut(bw);
		}
	}

	/// <summary>
	/// Sends a test mail through the given mail server settings to one recipient.
	/// </summary>
	public class TestEmailServerCfgCommand : Command
	{
		readonly EmailClientCfg cfg;
		readonly string email;

		public TestEmailServerCfgCommand(EmailClientCfg cfg, string email) : base(TestingConstants.TEST_EMAIL_SERVER_CFG)
		{
			this.cfg = cfg;
			this.email = email;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			cfg.SerializeOut(bw);
			bw.Write(email ?? string.Empty);
		}
	}
}
