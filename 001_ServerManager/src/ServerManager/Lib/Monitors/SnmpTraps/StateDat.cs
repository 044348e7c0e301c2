/*
 * Stores the saved state of an SNMP trap monitor and defines its result type, which adds received
 * and triggered counters and the last trap time to the common monitor result. StateDat supplies
 * the version, file type and result factories that the base state class calls. SnmpTrapResult
 * writes its three extra fields after the base fields, and its packet-reading constructor reads
 * them back in the same order.
 */
using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Properties;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.SnmpTraps {
	public class StateDat : BaseMonitorStateDat {
		private Dats dats;
		private const byte VERSION_1 = 1;

		#region "Constructors"
		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) {
			this.dats = hostCfg.Dats;
		}

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) {
			this.dats = hostCfg.Dats;
		}
		
		/// <summary>
		/// Gives a new state an empty result with zero counters and a default last trap time.
		/// </summary>
		protected override void Initialize() {
			this.result = new SnmpTrapResult();
		}
		#endregion

		protected override byte Version { get { return VERSION_1; } }	
		public override DatFileTypes FileType { get { return DatFileTypes.SnmpTrapStateDat; } }
		protected override MonitorResult ReadResult(BinaryReader br) { return new SnmpTrapResult(br); }
		/// <summary>
		/// Builds a result stamped with the given time and cleared with the given message, for the
		/// base class to store when the monitor is cleared.
		/// </summary>
		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message) {
			SnmpTrapResult r = new SnmpTrapResult(now);
			r.ClearState(message); return r;
		}
	}
	
	public class SnmpTrapResult : MonitorResult {		
		public uint Received = 0;
		public uint Triggered = 0;
		public DateTime LastTrapDT = new DateTime();

		#region "Constructors"
		public SnmpTrapResult() { }
		public SnmpTrapResult(DateTime startTime) : base(startTime) { }
		public SnmpTrapResult(BinaryReader br) : base(br) { }
		/// <summary>
		/// Reads Received, Triggered and the last trap ticks in the order
		/// SerializeOutRuntimeVariables writes them; the flag only selects this overload and is not
		/// read.
		/// </summary>
		public SnmpTrapResult(BinaryReader br, bool readFromPacket) : base(br) {
			this.Received = br.ReadUInt32();
			this.Triggered = br.ReadUInt32();
			this.LastTrapDT = new DateTime(br.ReadInt64());
		}
		public SnmpTrapResult(System.Data.DataRow dr) : base(dr) { }
		/// <summary>
		/// Copies the counters and last trap time only when the source is an SnmpTrapResult; any
		/// other result leaves them at zero and the default time.
		/// </summary>
		public SnmpTrapResult(BaseResult result) : base(result) {
			SnmpTrapResult snmpTrapResult = result as SnmpTrapResult;
			if(snmpTrapResult != null) {
				Received = snmpTrapResult.Received;
				Triggered = snmpTrapResult.Triggered;
				LastTrapDT = snmpTrapResult.LastTrapDT;
			}
		}
		#endregion

		public override MonitorResult CreateCopy() { return new SnmpTrapResult(this); }

		public override ResultTypes Type { get { return ResultTypes.SnmpTrap; } }
		public override void SerializeOutRuntimeVariables(BinaryWriter bw) {
			base.SerializeOut(bw);
			bw.Write(Received);
			bw.Write(Triggered);
			bw.Write(LastTrapDT.Ticks);
		}
		
		public override string Message {
			get {
				// In the OK state the non-zero counters and the last trap time are appended to the
				// stored message, two spaces apart. For example, message "OK" with Received 5,
				// Triggered 0 and an unset time gives "OK  Received: 5". Other states use the base
				// message.
				if(MonitorState == MonitorStates.OK) {
					string message = this.message;
					if(Received > 0)
						message += "  Received: " + Received;
					if(Triggered > 0)
						message += "  Triggered: " + Triggered;
					if(LastTrapDT.Ticks > 0)
						message += string.Format("  Last Trap Received At: {0} {1}", LastTrapDT.ToShortDateString(), LastTrapDT.ToShortTimeString());
					return message;
				}
				return base.Message;
			}
		}
	}
}
