using System;
using System.IO;

namespace SM.ISM.Lib.Monitors9.DomainExpiration
{
	public class DomainExpirationCfg : BaseMonitorCfg9
	{
		public const string TYPE = "Domain Expiration";

		protected string whoIsServer;
		protected int days;

		public DomainExpirationCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			whoIsServer = br.ReadString();
			days = br.ReadInt32();
		}

		public string WhoIsServer { get { return whoIsServer; } }
		public int Days { get { return days; } }
		public override string Type { get { return TYPE; } }
	}
}
