using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using SM.ISM.Lib.Groups;

namespace SM.ISM.Lib.Dat
{
	// Version 1: count, then the groups.
	public class GroupsDat : SM.Dat.BaseDat
	{
		protected static GroupsDat instance;
		protected static object synchObject = new object();

		static Dictionary<uint, GroupCfg> items = new Dictionary<uint, GroupCfg>();

		const string FILE_TYPE = "48AC4E17FB4041B28C2F2D4B7CB03646";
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
					return (from i in items orderby i.Value.Name select i.Value).ToList();
			}
		}

		/// <summary>
		/// Null when no group has the id, as for a monitor that belongs to no group.
		/// </summary>
		public static GroupCfg GetItem(uint id)
		{
			lock (synchObject)
			{
				GroupCfg cfg;
				return items.TryGetValue(id, out cfg) ? cfg : null;
			}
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
					items.Add(cfg.Id, cfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
