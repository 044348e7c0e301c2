using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using SM.ISM.Lib.Monitors9;

namespace SM.ISM.Lib.Dat
{
	// Version 1: count, then per monitor its id, type name, version and the monitor's settings.
	public class MonitorsDat : SM.Dat.BaseDat
	{
		protected static MonitorsDat instance;
		protected static object synchObject = new object();

		static Dictionary<uint, BaseMonitorCfg9> items = new Dictionary<uint, BaseMonitorCfg9>();

		const string FILE_TYPE = "9FCD8910CECD434899DC05365382956A";
		const byte VERSION = 1;

		/// <summary>
		/// GroupsDat must be initialized first, because each monitor is joined to its group here.
		/// </summary>
		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new MonitorsDat(legacyApplication);
		}

		MonitorsDat(LegacyApplication legacyApplication) : base("monitors.dat", legacyApplication) { }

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
		public static List<BaseMonitorCfg9> Items
		{
			get
			{
				lock (synchObject)
					return (from i in items orderby i.Value.Name select i.Value).ToList();
			}
		}

		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				if (version != VERSION)
					throw new Exception("MonitorsDat: Invalid version.");
				if (fileType != FILE_TYPE)
					throw new Exception("MonitorsDat: Invalid file type.");

				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					uint id = br.ReadUInt32();
					string type = br.ReadString();
					byte itemVersion = br.ReadByte();
					BaseMonitorCfg9 cfg = MonitorFactory9.CreateCfgInstance(id, type, itemVersion, br);
					// The rest of an unknown monitor cannot be skipped, so the read stops there.
					if (cfg == null)
						throw new Exception(string.Format("Unknown monitor type '{0}'.", type));
					items.Add(id, cfg);
				}

				// A parent that is not in the file leaves its dependents at the root.
				foreach (BaseMonitorCfg9 cfg in items.Values)
				{
					BaseMonitorCfg9 parent;
					items.TryGetValue(cfg.ParentId, out parent);
					cfg.Link(cfg.GroupId == 0 ? null : GroupsDat.GetItem(cfg.GroupId), parent);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
