using System.IO;

namespace SM.LogManager.Lib.Logs.TextLogDirectories.Templates
{
	/// <summary>
	/// A file mask of a watched directory (e.g. *.log): the mask, then the text log settings of
	/// the files it matches.
	/// </summary>
	public class MaskTemplateCfg : BaseTextLogCfg
	{
		readonly string mask;

		public MaskTemplateCfg(byte version, BinaryReader br) : this(version, br.ReadString(), br)
		{
		}

		MaskTemplateCfg(byte version, string mask, BinaryReader br) : base(version, br, LogTypes.TEXT_LOG_DIRECTORIES)
		{
			this.mask = mask;
		}

		public string Mask { get { return mask; } }

		public override string ToString() { return mask; }
	}
}
