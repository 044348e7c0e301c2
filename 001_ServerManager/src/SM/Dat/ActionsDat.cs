using System;
using System.Collections.Generic;
using System.Linq;
using SM.Actions;
using SM.IO;

namespace SM.Dat
{
	// Version 1: count, then per action its id, type name, version and the action's own fields.
	public class ActionsDat : BaseDat
	{
		protected static ActionsDat instance;
		protected static object synchObject = new object();

		/// <summary>
		/// Keyed by Id. Actions whose type the factory does not know are left out.
		/// </summary>
		static Dictionary<uint, BaseActionCfg> items = new Dictionary<uint, BaseActionCfg>();

		const string FILE_TYPE = "AB9215424AA343C4A3A97BA0DC1067DD";
		const byte VERSION = 1;

		/// <summary>
		/// Set before the file is read, because each older product knows its own action types.
		/// </summary>
		static IActionFactory factory;

		public static void Initialize(IActionFactory actionFactory, LegacyApplication legacyApplication)
		{
			lock (synchObject)
			{
				factory = actionFactory;
				instance = new ActionsDat(legacyApplication);
			}
		}

		ActionsDat(LegacyApplication legacyApplication) : base("actions.dat", legacyApplication) { }

		protected override byte Version
		{
			get { return VERSION; }
		}

		protected override string FileType
		{
			get { return FILE_TYPE; }
		}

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
		public static List<BaseActionCfg> Items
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
					throw new Exception("Invalid version.");
				if (fileType != FILE_TYPE)
					throw new Exception("Invalid file type.");

				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					uint id = br.ReadUInt32();
					string type = br.ReadString();
					byte itemVersion = br.ReadByte();
					BaseActionCfg cfg = factory.CreateCfgInstance(id, type, itemVersion, br);
					// The rest of an unknown action cannot be skipped, so the read stops there.
					if (cfg == null)
						throw new Exception(string.Format("Unknown action type '{0}'.", type));
					items.Add(id, cfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
