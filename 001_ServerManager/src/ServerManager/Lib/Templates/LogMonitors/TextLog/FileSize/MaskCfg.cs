using System;
using System.IO;
using ServerManager.Lib.Dat;
using ServerManager.Lib.Templates.DiskMonitors;

namespace ServerManager.Lib.Templates.LogMonitors.TextLog.FileSize
{
	/// <summary>
	/// A file or file mask whose size is checked against CriticalSizeCfg: a maximum size and a
	/// maximum growth between two checks.
	/// </summary>
	[Serializable]
	public class MaskCfg : BaseMaskCfg
	{
		private SizeCfg criticalSizeCfg = new SizeCfg();

		private const byte VERSION_1 = 1;

		public MaskCfg(Dats dats, string mask) : base(dats, mask)
		{}

		public MaskCfg(MaskCfg cfg)
			: base(cfg)
		{
			this.criticalSizeCfg = new SizeCfg(cfg.criticalSizeCfg);
		}

		/// <summary>
		/// Reads the base data, then this version byte and the critical size, mirroring
		/// SerializeOut.
		/// </summary>
		public MaskCfg(Dats dats, BinaryReader br)
			: base(dats, br)
		{
			byte version = br.ReadByte();

			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("FileSize MaskCfg: Invalid version");
			}

			SerializeIn(br);
			criticalSizeCfg = new SizeCfg(br);
		}

		/// <summary>
		/// Converts an older log setting; the path is turned into a generic UNC form.
		/// </summary>
		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.LogCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
		{
			this.FriendlyName = legacyCfg.FriendlyName;
			this.criticalSizeCfg = new SizeCfg(legacyCfg.SizeCfg);
		}

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogs.Templates.LogTemplateCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyCfg.FullName))
		{
			this.FriendlyName = legacyCfg.FriendlyName;
			this.criticalSizeCfg = new SizeCfg(legacyCfg.SizeCfg);
		}

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.DirectoryCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.MaskCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + @"\" + legacyCfg.Mask))
		{
			this.FriendlyName = legacyDirCfg.FriendlyName;
			this.criticalSizeCfg = new SizeCfg(legacyCfg.SizeCfg);
		}

		public MaskCfg(TemplateCfg templateCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.DirectoryTemplateCfg legacyDirCfg, SM.LogManager.Lib.Logs.TextLogDirectories.Templates.MaskTemplateCfg legacyCfg)
			: base(templateCfg.Dats, IO.FileSystemHelper.GetGenericUncPath(legacyDirCfg.Directory + @"\" + legacyCfg.Mask))
		{
			this.FriendlyName = legacyDirCfg.FriendlyName;
			this.criticalSizeCfg = new SizeCfg(legacyCfg.SizeCfg);
		}

		public override bool IsDirty
		{
			get { return base.IsDirty || criticalSizeCfg.IsDirty; }
		}

		/// <summary>
		/// The size above which, or the growth above which, a matching file is reported.
		/// </summary>
		public SizeCfg CriticalSizeCfg
		{
			get { return criticalSizeCfg; }
			set
			{
				criticalSizeCfg = value;
				isDirty = true;
			}
		}

		public override void SerializeOut(BinaryWriter bw)
		{
			// As in the other masks, the version byte goes ahead of the base data.
			bw.Write(VERSION_1);

			base.SerializeOut(bw);

			criticalSizeCfg.SerializeOut(bw);

			this.isNew = false;
			this.isDirty = false;
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals(obj)) return false;

			MaskCfg that = obj as MaskCfg;

			return that != null && criticalSizeCfg.Equals(that.criticalSizeCfg);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
