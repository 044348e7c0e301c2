/*
 * Reads a sound action record: the base name followed by one file name string, reported under the
 * type "Sound".
 */
using System;
using System.IO;
namespace SM.Actions.Sound
{
	public class SoundCfg : BaseActionCfg
	{
		public const string SOUND = "Sound";

		protected string fileName;

		public SoundCfg(uint id, byte version, BinaryReader br) : base(id, version, br)
		{
			fileName = br.ReadString();
		}

		public string FileName { get { return fileName; } }
		public override string Type { get { return SOUND; } }
	}
}
