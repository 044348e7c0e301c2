using System;
using System.IO;

namespace SM.ISM.Lib.Actions.Sound
{
	public class SoundCfg : BaseISMActionCfg
	{
		public const string SOUND = "Sound";

		protected string errorFileName;
		protected string okFileName;

		public SoundCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			errorFileName = br.ReadString();
			okFileName = br.ReadString();
		}

		public string ErrorFileName { get { return errorFileName; } }
		public string OkFileName { get { return okFileName; } }
		public override string Type { get { return SOUND; } }
	}
}
