/*
 * Stores an on/off flag and a maximum file count, raising isDirty only when a setter really
 * changes a value. It persists as a version 1 binary record, which the BinaryReader constructor
 * reads in the same order SerializeOut writes it.
 */
using System;
using System.IO;
using ServerManager.Lib.Cfgs;
using ServerManager.Lib.Formatting;
using ServerManager.Lib.Hosts;
using ServerManager.Lib.IO;
using SM.DiskMonitor.Lib.Dirs;

namespace ServerManager.Lib.Templates.DiskMonitors.FileCount
{
	[Serializable]
	public class CountCfg : BaseCfg
	{
		#region Protected Fields

		protected bool enabled;
		protected ulong count;

		private const byte VERSION_1 = 0x01;

		#endregion

		#region Constructors

		public CountCfg()
			: base()
		{
			isNew = true;
			isDirty = true;
		}

		public CountCfg(CountCfg cfg)
			: base(cfg)
		{
			enabled = cfg.Enabled;
			count = cfg.Count;
		}

		public CountCfg(BinaryReader br)
		{
			byte version = br.ReadByte();
			// Only version 1 is accepted; 0 or a higher byte throws.
			if (version > VERSION_1 || version == 0)
			{
				throw new Exception("CountCfg: Invalid version");
			}

			enabled = br.ReadBoolean();
			count = br.ReadUInt64();
		}

		/// <summary>
		/// Takes the limit from the legacy MaxFilesEnabled and MaxFiles settings, and is marked new
		/// and dirty so it is saved in this format.
		/// </summary>
		public CountCfg(DirectorySizeCfg legacyCfg)
		{
			enabled = legacyCfg.MaxFilesEnabled;
			count = legacyCfg.MaxFiles;

			isNew = true;
			isDirty = true;
		}

		#endregion

		#region Accessors

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled != value)
				{
					enabled = value;
					isDirty = true;
				}
			}
		}

		public ulong Count
		{
			get { return count; }
			set
			{
				if (count != value)
				{
					count = value;
					isDirty = true;
				}
			}
		}

		#endregion

		#region Override Methods

		public override void SerializeOut(BinaryWriter bw)
		{
			bw.Write(VERSION_1);
			bw.Write(enabled);
			bw.Write(count);

			isNew = false;
			isDirty = false;
		}

		/// <summary>
		/// Equal when both the flag and the count match; there is no shortcut for the same
		/// reference.
		/// </summary>
		public override bool Equals(object obj)
		{
			CountCfg cfg = obj as CountCfg;
			if (cfg == null)
			{
				return false;
			}
			if (enabled != cfg.enabled)
			{
				return false;
			}
			if (count != cfg.count)
			{
				return false;
			}

			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}
