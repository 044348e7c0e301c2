using System;
using System.Collections.Generic;
using System.Linq;
using SM.Data;
using SM.IO;

namespace SM.Dat
{
	// Version 1: count, then per provider its id, type name, version and the provider's fields.
	public class DataProvidersDat : BaseDat
	{
		protected static DataProvidersDat instance;
		protected static object synchObject = new object();

		static Dictionary<uint, BaseDataProviderCfg> items = new Dictionary<uint, BaseDataProviderCfg>();

		const string FILE_TYPE = "8F9D6D42699C49F8B4E29CF8F5BD3349";
		const byte VERSION = 1;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new DataProvidersDat(legacyApplication);
		}

		DataProvidersDat(LegacyApplication legacyApplication) : base("dataproviders.dat", legacyApplication) { }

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
		/// Every provider, in id order.
		/// </summary>
		public static List<BaseDataProviderCfg> Items
		{
			get
			{
				lock (synchObject)
					return (from i in items orderby i.Key select i.Value).ToList();
			}
		}

		/// <summary>
		/// The database providers, in id order: all but the file system ones.
		/// </summary>
		public static List<BaseDataProviderCfg> DatabaseItems
		{
			get
			{
				lock (synchObject)
					return (from i in items where i.Value.Type != DataProviderFactory.FILE_SYSTEM orderby i.Key select i.Value).ToList();
			}
		}

		/// <summary>
		/// Null when no provider has the id.
		/// </summary>
		public static BaseDataProviderCfg GetItem(uint id)
		{
			lock (synchObject)
			{
				BaseDataProviderCfg cfg;
				return items.TryGetValue(id, out cfg) ? cfg : null;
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
					BaseDataProviderCfg cfg = DataProviderFactory.CreateCfgInstance(id, type, itemVersion, br);
					// The rest of an unknown provider cannot be skipped, so the read stops there.
					if (cfg == null)
						throw new Exception(string.Format("Unknown data provider type '{0}'.", type));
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
