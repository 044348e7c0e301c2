using System;
using System.IO;

namespace SM.ISM.Lib.Actions.SnmpTrap
{
	public class SnmpTrapCfg : BaseISMActionCfg
	{
		public const string SNMP_TRAP = "SNMP Trap";

		protected string errorMessage;
		protected string okMessage;

		public SnmpTrapCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			errorMessage = br.ReadString();
			okMessage = br.ReadString();
		}

		public string ErrorMessage { get { return errorMessage; } }
		public string OkMessage { get { return okMessage; } }
		public override string Type { get { return SNMP_TRAP; } }
	}
}
