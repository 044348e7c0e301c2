using System;
using System.IO;

namespace SM.ISM.Lib.Actions.StartProcess
{
	public class StartProcessCfg : BaseISMActionCfg
	{
		public const string START_PROCESS = "Start Process";

		protected string errorFileName;
		protected string errorArgs;
		protected bool errorInteract;
		protected string okFileName;
		protected string okArgs;
		protected bool okInteract;

		public StartProcessCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			errorFileName = br.ReadString();
			errorArgs = br.ReadString();
			errorInteract = br.ReadBoolean();
			okFileName = br.ReadString();
			okArgs = br.ReadString();
			okInteract = br.ReadBoolean();
		}

		public string ErrorFileName { get { return errorFileName; } }
		public string ErrorArgs { get { return errorArgs; } }
		public bool ErrorInteract { get { return errorInteract; } }
		public string OkFileName { get { return okFileName; } }
		public string OkArgs { get { return okArgs; } }
		public bool OkInteract { get { return okInteract; } }
		public override string Type { get { return START_PROCESS; } }
	}
}
