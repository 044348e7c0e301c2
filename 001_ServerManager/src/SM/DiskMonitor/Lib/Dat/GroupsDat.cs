using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using SM.DiskMonitor.Lib.Groups;

namespace SM.DiskMonitor.Lib.Dat
{
	// Version 1: count, then the groups.
	public class GroupsDat : SM.Dat.BaseDat
	{
		protected static object synchObject = new object();
		protected static GroupsDat instance;

		/// <summary>
		/// Keyed by the lower-cased name, so two groups that differ only by case cannot both be
		/// read.
		/// </summary>
		static Dictionary<string, GroupCfg> items = new Dictionary<string, GroupCfg>();

		const string FILE_TYPE = "B7D03FE6F77B416D921C6E3DCEC2BA12";
		const byte VERSION = 1;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new GroupsDat(legacyApplication);
		}

		GroupsDat(LegacyApplication legacyApplication) : base("groups.dat", legacyApplication) { }

		protected override byte Version { get { return VERSION; } }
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
		/// A new list sorted by name.
		/// </summary>
		public static List<GroupCfg> Items
		{
			get
			{
				lock (synchObject)
					return items.OrderBy(i => i.Key).Select(i => i.Value).ToList();
			}
		}

		/// <summary>
		/// The first group, in name order, that holds the host, or null when none does.
		/// </summary>
		public static GroupCfg GetHostGroup(string host)
		{
			lock (synchObject)
				return items.OrderBy(i => i.Key).Select(i => i.Value).FirstOrDefault(g => g.ContainsItem(host));
		}

		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				if (version != VERSION)
					throw new Exception("GroupsDat: Invalid version.");
				if (fileType != FILE_TYPE)
					throw new Exception("GroupsDat: Invalid file type.");

				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					GroupCfg cfg = new GroupCfg(br);
					items.Add(cfg.Name.ToLower(), cfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
