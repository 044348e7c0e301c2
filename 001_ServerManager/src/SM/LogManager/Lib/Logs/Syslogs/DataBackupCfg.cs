using System;
using System.IO;
using SM.Cfg;
using SM.Schedule;
using SM.Security;

namespace SM.LogManager.Lib.Logs.Syslogs
{
	/// <summary>
	/// Backup of the stored syslog entries to a file: on/off, the schedule (its version byte
	/// first), whether the entries are cleared once saved, the target file, compression, and
	/// encryption with its password (kept encrypted).
	/// </summary>
	public class DataBackupCfg : BaseCfg
	{
		const byte VERSION_1 = 1;

		readonly bool enabled;
		readonly ScheduleCfg scheduleCfg;
		readonly bool clear;
		readonly string fileName;
		readonly bool compress;
		readonly bool encrypt;
		readonly string password;

		public DataBackupCfg(byte version, BinaryReader br)
		{
			if ((version > VERSION_1) || (version == 0))
				throw new Exception("DataBackupCfg: Invalid version");

			enabled = br.ReadBoolean();
			scheduleCfg = new ScheduleCfg(br.ReadByte(), br);
			clear = br.ReadBoolean();
			fileName = br.ReadString();
			compress = br.ReadBoolean();
			encrypt = br.ReadBoolean();
			password = SecureData.Decrypt(br.ReadString());
		}

		public bool Enabled { get { return enabled; } }
		public ScheduleCfg ScheduleCfg { get { return scheduleCfg; } }
		public bool Clear { get { return clear; } }
		public string FileName { get { return fileName; } }
		public bool Compress { get { return compress; } }
		public bool Encrypt { get { return encrypt; } }
		public string Password { get { return password; } }
	}
}
