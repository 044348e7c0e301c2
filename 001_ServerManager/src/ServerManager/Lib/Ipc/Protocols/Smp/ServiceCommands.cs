/*
 * Gets and sets the configuration XML. The get request writes no body of its own and leaves Cfg as
 * a result slot, while the set request serializes the supplied ConfigXmlCfg as its whole body.
 */
using System.IO;
using ServerManager.Lib.Logs.EventLogs;
using ServerManager.Lib.Logging;
using ServerManager.Lib.LogRepository;

namespace ServerManager.Lib.Ipc.Protocols.Smp {
	public class GetConfigXmlCommand : Command {
		public ConfigXmlCfg Cfg;

		public GetConfigXmlCommand() : base(CfgConstants.GET_CONFIG_XML) {
		}
	}

	public class SetConfigXmlCommand : Command {
		private ConfigXmlCfg cfg;

		public SetConfigXmlCommand(ConfigXmlCfg cfg) : base(CfgConstants.SET_CONFIG_XML) {
			this.cfg = cfg;
		}

		protected override void WriteBody(BinaryWriter bw) {
			cfg.SerializeOut(bw);
		}
	}
}
