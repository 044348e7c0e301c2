/*
 * Loads directory service settings from directoryservices.dat into a static dictionary keyed by
 * id, behind a singleton created by Initialize. Loading and Items share one lock object, and Items
 * returns a new list sorted by host. Initialize must run before IsNew or Instance is used, since
 * instance starts null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SM.IO;
using ServerManager.Lib;
using SM.DirectoryServices;

namespace SM.Dat
{
	// Version 1
	public class DirectoryServicesDat : BaseDat
	{
		protected static DirectoryServicesDat instance;
		protected static object synchObject = new object();

		static Dictionary<uint, DirectoryServiceCfg> items = new Dictionary<uint, DirectoryServiceCfg>();

		const string FILE_TYPE = "0E6499BC3AE9406A980E494D30DAF9E1";
		const byte VERSION = 1;

		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new DirectoryServicesDat(legacyApplication);
		}


		DirectoryServicesDat(LegacyApplication legacyApplication) : base("directoryservices.dat", legacyApplication) { }


		public static DirectoryServicesDat Instance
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


		public static List<DirectoryServiceCfg> Items
		{
			get
			{
				lock (synchObject)
					return (from i in items orderby i.Value.Host select i.Value).ToList();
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

				// The dictionary is cleared before reading, so a reload replaces all entries. A
				// repeated id makes Dictionary.Add throw, and the finally block still releases the
				// read transaction.
				items.Clear();

				int count = br.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					// Each entry is prefixed by its UInt32 id, which is passed into the
					// DirectoryServiceCfg constructor.
					DirectoryServiceCfg dirServCfg = new DirectoryServiceCfg(br.ReadUInt32(), br);
					items.Add(dirServCfg.Id, dirServCfg);
				}
			}
			finally
			{
				ReleaseReadTransaction();
			}
		}
	}
}
