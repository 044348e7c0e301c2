/*
 * Reads an SNMP trap action record: the base name followed by one message string, reported under
 * the type "SNMP Trap".
 */
using System;
using System.IO;

namespace SM.Actions.SnmpTrap
{ 
	public class SnmpTrapCfg : BaseActionCfg
	{
		public const string SNMP_TRAP = "SNMP Trap";

		protected string message;


		public SnmpTrapCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			message = br.ReadString();
		}


		public string Message { get { return message; } }
		public override string Type { get { return SNMP_TRAP; } }
	}
}
