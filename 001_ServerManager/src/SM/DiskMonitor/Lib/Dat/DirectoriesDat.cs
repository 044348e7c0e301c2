using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using SM.DiskMonitor.Lib.Dirs;

namespace SM.DiskMonitor.Lib.Dat
{
	/// <summary>
	/// Reader for directories.dat: the folders of each host. Version 2 gave the schedule blocks their own
	/// version byte; version 3 added the folder cleaner settings.
	/// </summary>
	public class DirectoriesDat : SM.Dat.BaseDat
	{
		protected static object synchObject = new object();
		protected static DirectoriesDat instance;
		static Dictionary<string, HostCfg> items = new Dictionary<string, HostCfg>();

		const string FILE_TYPE = "AD6F0B9297C641C586A28C89CE11E384";
		public const byte VERSION_1 = 1;
		public const byte VERSION_2 = 2;
		public const byte VERSION_3 = 3;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new DirectoriesDat(legacyApplication);
		}

		DirectoriesDat(LegacyApplication legacyApplication) : base("directories.dat", legacyApplication) { }

		protected override byte Version { get { return VERSION_3; } }
		protected override string FileType { get { return FILE_TYPE; } }

		protected override void Synchronize()
		{
			lock (synchObject)
				SerializeIn();
		}

		public static bool IsNew
		{
			get { return instance._IsNew; }
		}

		/// <summary>
		/// A new list sorted by host.
		/// </summary>
		public static List<HostCfg> Items
		{
			get
			{
				lock (synchObject)
					return items.OrderBy(i => i.Key).Select(i => i.Value).ToList();
			}
		}

		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				if ((version > VERSION_3) || (version == 0))
					throw new Exception("DirectoriesDat: Invalid version");
				if (fileType != FILE_TYPE)
					throw new Exception("DirectoriesDat: Invalid file type");

				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					string host = br.ReadString();
					HostCfg cfg = new HostCfg(version, host, br);
					items.Add(host.ToUpper(), cfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
