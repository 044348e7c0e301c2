using System;
using System.Collections.Generic;
using System.Linq;
using SM.AutoConfig;
using SM.IO;

namespace SM.Dat
{
	/// <summary>
	/// The auto-configurators of an older product (autoconfigs.dat): a 32-bit count, then each
	/// one's id and format version, then its settings, read by the product's factory.
	/// </summary>
	public class AutoConfigsDat : BaseDat
	{
		protected static AutoConfigsDat instance;
		protected static object synchObject = new object();

		static Dictionary<uint, BaseAutoConfigCfg> items = new Dictionary<uint, BaseAutoConfigCfg>();

		const string FILE_TYPE = "10F668A6A76F476BAEFD0426338D3E4A";
		const byte VERSION = 1;

		/// <summary>
		/// Reads each auto-configurator's settings; set by Initialize before the file is read.
		/// </summary>
		static IAutoConfigFactory factory;

		public static void Initialize(IAutoConfigFactory factory, LegacyApplication legacyApplication)
		{
			lock (synchObject)
			{
				AutoConfigsDat.factory = factory;
				instance = new AutoConfigsDat(legacyApplication);
			}
		}

		AutoConfigsDat(LegacyApplication legacyApplication) : base("autoconfigs.dat", legacyApplication) { }

		public static AutoConfigsDat Instance
		{
			get { return instance; }
		}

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
		/// A new list in id order.
		/// </summary>
		public static List<BaseAutoConfigCfg> Items
		{
			get
			{
				lock (synchObject)
					return (from i in items orderby i.Key select i.Value).ToList();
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
					byte cfgVersion = br.ReadByte();
					items.Add(id, factory.CreateCfgInstance(id, cfgVersion, br));
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
