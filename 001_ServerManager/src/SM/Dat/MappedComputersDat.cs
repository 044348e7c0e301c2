/*
 * Loads mapped computer settings from mappedcomputers.dat into a static dictionary keyed by host,
 * behind a singleton made by Initialize. Loading and Items share one lock, and Items returns a new
 * list ordered by host name. Files of version 1 or 2 are accepted, and each entry is read with the
 * file's version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using SM.Security;

namespace SM.Dat
{
	public class MappedComputersDat : BaseDat
	{
		static MappedComputersDat instance;

		static object synchObject = new object();
		static Dictionary<string, MappedComputerCfg> items = new Dictionary<string, MappedComputerCfg>();

		const string FILE_TYPE = "E46FCB3485A34F0E84C5795B59D1595F";
		public const byte VERSION_1 = 1;
		public const byte VERSION_2 = 2;


		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new MappedComputersDat(legacyApplication);
		}


		MappedComputersDat(LegacyApplication legacyApplication) : base("mappedcomputers.dat", legacyApplication) { }


		public static MappedComputersDat Instance
		{
			get { return instance; }
		}


		protected override byte Version
		{
			get { return MappedComputersDat.VERSION_2; }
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

		public static List<MappedComputerCfg> Items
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

				// Version 0 and any version above 2 are rejected before any entry is read.
				if (version > VERSION_2 || version == 0)
					throw new Exception("Invalid version.");

				if (fileType != FILE_TYPE)
					throw new Exception("Invalid file type.");

				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					// The file version is passed to every entry. A repeated host makes
					// Dictionary.Add throw, and the finally block still releases the transaction.
					MappedComputerCfg mappedComputerCfg = new MappedComputerCfg(version, br);
					items.Add(mappedComputerCfg.Host, mappedComputerCfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
