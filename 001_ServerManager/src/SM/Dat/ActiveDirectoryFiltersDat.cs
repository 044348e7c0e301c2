using System;
using System.Collections.Generic;
using System.Linq;
using SM.DirectoryServices.Filters;
using SM.IO;

namespace SM.Dat
{
	/// <summary>
	/// The directory (Active Directory) filters of an older product (activedirectoryfilters.dat):
	/// a 32-bit count, then each filter's id and the filter.
	/// </summary>
	public class ActiveDirectoryFiltersDat : BaseDat
	{
		protected static ActiveDirectoryFiltersDat instance;
		protected static object synchObject = new object();

		static Dictionary<uint, FilterCfg> items = new Dictionary<uint, FilterCfg>();

		const string FILE_TYPE = "A410D36309E44293BC0A7CA4A0897682";
		const byte VERSION = 1;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new ActiveDirectoryFiltersDat(legacyApplication);
		}

		ActiveDirectoryFiltersDat(LegacyApplication legacyApplication) : base("activedirectoryfilters.dat", legacyApplication) { }

		public static ActiveDirectoryFiltersDat Instance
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
		/// The filter with the id, or null.
		/// </summary>
		public static FilterCfg GetItem(uint id)
		{
			lock (synchObject)
			{
				FilterCfg cfg;
				return items.TryGetValue(id, out cfg) ? cfg : null;
			}
		}

		/// <summary>
		/// A new list sorted by name.
		/// </summary>
		public static List<FilterCfg> Items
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
					FilterCfg cfg = new FilterCfg(br.ReadUInt32(), br);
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
