/*
 * Stores the saved state of the temporary-files monitor by giving the base state class an empty
 * TempFilesResult, format version 1, a way to rebuild a TempFilesResult from a binary stream, and
 * cleared results stamped with a given time.
 */
using System;
using System.IO;

using ServerManager.Lib;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.Monitors;
using ServerManager.Lib.Templates;

namespace ServerManager.Lib.Monitors.TempFiles {
	public class StateDat : BaseMonitorStateDat {
		private const byte VERSION_1 = 1;

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg) : base(hostCfg, templateCfg) { }

		public StateDat(HostCfg hostCfg, TemplateCfg templateCfg, byte version, BinaryReader br) : base(hostCfg, templateCfg, version, br) { }

		protected override void Initialize() {
			result = new TempFilesResult();
		}

		protected override byte Version {
			get { return VERSION_1; }
		}

		public override DatFileTypes FileType {
			get { return DatFileTypes.TempFilesStateDat; }
		}

		/// <summary>
		/// The TempFilesResult reader constructor mirrors SerializeOut, so changing the field order
		/// on either side breaks saved state files.
		/// </summary>
		protected override MonitorResult ReadResult(BinaryReader br) { return new TempFilesResult(br); }

		protected override MonitorResult CreateClearMonitorResult(DateTime now, string message) {
			TempFilesResult result = new TempFilesResult(now);
			result.ClearState(message);
			return result;
		}
	}
}
