/*
 * Loads text log settings for each computer from "textlogs.dat" into one static dictionary keyed
 * by host. Initialize must run before Instance or IsNew is used. SerializeIn checks the version
 * and file type, empties the dictionary and reads a count followed by that many host/ComputerCfg
 * pairs. Items and Synchronize take synchObject, so a listing never overlaps a reload done through
 * Synchronize.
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
using SM.LogManager.Lib.Logs.TextLogs;

#endregion

namespace SM.LogManager.Lib.Dat
{
	public class TextLogsDat : BaseDat
	{
		#region Class Members
		// Changes
		//	Version 7: 11.1.0
		//		Added FailoverComputers.
		//
		//	Version 6: 6.4.0
		//		Added DataManagementEnabled, DataManagementCfg.
		//
        //  Version 5: 2.4.0
        //      Converted directory and searchpattern to a list of log file source cfgs
        //      
		//	Versions 3 - 4: 1.10.0
		//	- Added types: all attributes are now varchar(max) from nvarchar(char)
		//
		//	Version 2 : 1.10.0
		//	- Added Port
		//	- Added SecureConnection
		//
		//	Version 1 : 1.8.0
		//	- Added DeleteAction

		protected static object synchObject = new object();
		protected static TextLogsDat instance;
		/// <summary>
		/// Shared by every instance. Only SerializeIn clears it.
		/// </summary>
		private static Dictionary<string, ComputerCfg> items = new Dictionary<string, ComputerCfg>();
		private static string FILE_TYPE = "211F06DFF69B4FBFA2BB86770E6E85C2"; // NewGuid().ToString().Replace("-", "").ToUpper()
		public static byte VERSION_1 = 1;
		public static byte VERSION_2 = 2;
		public static byte VERSION_3 = 3;
		public static byte VERSION_4 = 4;
		public static byte VERSION_5 = 5;
        public static byte VERSION_7 = 7;
		#endregion

		#region Constructor
		/// <summary>
		/// Each call replaces the earlier instance under the lock.
		/// </summary>
		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new TextLogsDat(legacyApplication);
		}

		TextLogsDat(LegacyApplication legacyApplication) : base("textlogs.dat", legacyApplication)
		{
		}
		#endregion

		#region Public Methods
		public static TextLogsDat Instance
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
				return VERSION_7;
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
				// Builds a new list sorted by host while the lock is held.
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
				// The checks below use the version, fileType and br fields that are available once
				// this call returns. Accepted versions are 1 through 7, and the version from the
				// file is passed on to each ComputerCfg.
				BeginReadTransaction();

				// Verify version
				if ((version > VERSION_7) || (version == 0))
					throw new Exception("TextLogsDat: Invalid version");

				// Verify file type
				if (fileType != FILE_TYPE)
					throw new Exception("TextLogsDat: Invalid file type");

				// Emptied before reading, so a failed load keeps only the entries read before the
				// failure.
				items.Clear();
				int nRemoteLogs = br.ReadInt32();

				for (int i = 0; i < nRemoteLogs; i++)
				{
					string host = br.ReadString();
					ComputerCfg cfg = new ComputerCfg(version, host, br);
					// A repeated host makes Add throw ArgumentException. The finally block still
					// runs ReleaseReadTransaction.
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
