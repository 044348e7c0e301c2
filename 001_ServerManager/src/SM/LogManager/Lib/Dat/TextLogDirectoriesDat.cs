/*
 * Loads text log directory settings for each computer from "textlogdirectories.dat" into one
 * static dictionary keyed by host. Initialize must run before Instance or IsNew is used, because
 * both read the static instance. SerializeIn checks the version and file type, empties the
 * dictionary and reads a count followed by that many host/ComputerCfg pairs. Items and Synchronize
 * take the shared synchObject lock, so a listing never overlaps a reload done through Synchronize.
 */
#region Using directives

using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;

using Microsoft.Win32;

using SM;
using SM.IO;
using SM.Dat;
using SM.LogManager.Lib.Logs.TextLogDirectories;

#endregion

namespace SM.LogManager.Lib.Dat
{
	public class TextLogDirectoriesDat : BaseDat
	{
		#region Class Members
		// Changes
		//	Version 8: 11.1.0
		//		Added FailoverComputers.
		//
		//	Version 7: 6.4.0
		//		Added DataManagementEnabled, DataManagementCfg.
		//
		//	Version 6 : 2.4.0
		//		Converted directory and searchpattern to a list of log file source cfgs
		//
		//	Version 5 : 1.10.0
		//		Added EncryptionEnabled to SearchPatternCfg
		//
		//	Version 4 : 1.10.0
		//		Types: attributes are now varchar(max)
		//
		//	Version 3 : 1.10.0
		//	- Added Port
		//	- Converted username and password to be encrypted
		//
		//	Version 2 : 1.8.0
		//	- Added DeleteAction
		protected static object synchObject = new object();
		protected static TextLogDirectoriesDat instance;
		/// <summary>
		/// Static and shared by every instance. Initialize replaces the instance but does not clear
		/// this dictionary; only SerializeIn does.
		/// </summary>
		private static Dictionary<string, ComputerCfg> items = new Dictionary<string, ComputerCfg>();
		private static string FILE_TYPE = "1274861CC83A43B1B09DF76A49E1D778"; // NewGuid().ToString().Replace("-", "").ToUpper()
		public static byte VERSION_1 = 1;
		public static byte VERSION_2 = 2;
		public static byte VERSION_3 = 3;
		public static byte VERSION_4 = 4;
		public static byte VERSION_5 = 5;
		public static byte VERSION_6 = 6;
		public static byte VERSION_8 = 8;
		#endregion

		#region Constructor
		/// <summary>
		/// Creating a new instance replaces any earlier one. The lock keeps two calls from
		/// assigning at the same time.
		/// </summary>
		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new TextLogDirectoriesDat(legacyApplication);
		}

		TextLogDirectoriesDat(LegacyApplication legacyApplication) : base("textlogdirectories.dat", legacyApplication)
		{
		}
		#endregion

		#region Public Methods
		public static TextLogDirectoriesDat Instance
		{
			get
			{
				return instance;
			}
		}

		protected override byte Version
		{
			get
			{
				return VERSION_8;
			}
		}

		protected override string FileType
		{
			get
			{
				return FILE_TYPE;
			}
		}

		protected override void Synchronize()
		{
			lock (synchObject)
			{
				// Synchronize from lem
				SerializeIn();
			}
		}

		public static bool IsNew
		{
			get
			{
				// Throws NullReferenceException if Initialize has not run yet.
				return instance._IsNew;
			}
		}

		public static List<ComputerCfg> Items
		{
			get
			{
				// Returns a new list sorted by host while the lock is held, so callers can
				// enumerate it after a reload without the dictionary changing underneath them.
				lock (synchObject)
					return items.OrderBy(i => i.Value.Host).Select(i => i.Value).ToList();
			}
		}
		#endregion

		#region Private Methods
		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				// Accepts file versions 1 through 8. The version read from the file, not
				// VERSION_8, is passed to each ComputerCfg, so older files are parsed in their own
				// layout.
				if ((version > VERSION_8) || (version == 0))
					throw new Exception("TextLogDirectoriesDat: Invalid version");

				if (fileType != FILE_TYPE)
					throw new Exception("TextLogDirectoriesDat: Invalid file type");

				// The dictionary is emptied before any entry is read. If a read fails partway
				// through, the entries already added stay and the rest are missing.
				items.Clear();
				int nRemoteLogDirectories = br.ReadInt32();
				for (int i = 0; i < nRemoteLogDirectories; i++)
				{
					string host = br.ReadString();
					ComputerCfg cfg = new ComputerCfg(version, host, br);
					// A host that appears twice makes Add throw ArgumentException. The finally
					// block still releases the read transaction.
					items.Add(host, cfg);
				}
				
			} 
			finally
			{
				ReleaseReadTransaction();
			}
		}
		#endregion
	}
}
