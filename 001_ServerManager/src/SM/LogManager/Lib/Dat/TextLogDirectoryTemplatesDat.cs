/*
 * Loads named text log directory templates from "textlogdirectorytemplates.dat" into one static
 * dictionary keyed by template name. Initialize must run before Instance or IsNew is used.
 * SerializeIn checks the version and file type, empties the dictionary and reads a count followed
 * by that many name/template pairs. Get, Items and Synchronize all take synchObject, so lookups
 * never overlap a reload done through Synchronize.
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
using SM.LogManager.Lib.Logs;
using SM.LogManager.Lib.Logs.TextLogDirectories;
using Templates = SM.LogManager.Lib.Logs.TextLogDirectories.Templates;

#endregion

namespace SM.LogManager.Lib.Dat
{
	public class TextLogDirectoryTemplatesDat : BaseDat
	{
		#region Class Members
		// Changes
		//	Version 8: 11.1.0
		//		Added FailoverComputers.
		//
		//	Version 7: 6.4.0
		//		Added DataManagementCfg.
		//
		//	Versions 4 - 6: 1.10.0
		//		Multiple versions for a change in SQL 
		//
		protected static object synchObject = new object();
		protected static TextLogDirectoryTemplatesDat instance;
		private static Dictionary<string, Templates.ComputerTemplateCfg> items = new Dictionary<string, Templates.ComputerTemplateCfg>();
		private static string FILE_TYPE = "C797D948F7594386A0C8D7DD42B47EA5"; // NewGuid().ToString().Replace("-", "").ToUpper()
		public static byte VERSION_4 = 4;
		public static byte VERSION_5 = 5;
		public static byte VERSION_6 = 6;
		public static byte VERSION_7 = 7;
		public static byte VERSION_8 = 8;
		#endregion

		#region Constructor
		public static void Initialize(LegacyApplication legacyApplication)
		{
			lock (synchObject)
				instance = new TextLogDirectoryTemplatesDat(legacyApplication);
		}

		TextLogDirectoryTemplatesDat(LegacyApplication legacyApplication) : base("textlogdirectorytemplates.dat", legacyApplication)
		{
		}
		#endregion

		#region Public Methods
		public static TextLogDirectoryTemplatesDat Instance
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
				return instance._IsNew;
			}
		}

		/// <summary>
		/// Returns null when the name is missing. An empty string is a normal key. A null name
		/// makes ContainsKey throw ArgumentNullException. Only the lookup is under the lock; the
		/// null return comes after it.
		/// </summary>
		public static Templates.ComputerTemplateCfg Get(string name)
		{
			lock (synchObject)
				if (items.ContainsKey(name))
					return items[name];

			return null;
		}
		
		/// <summary>
		/// Builds a new list ordered by template name while the lock is held.
		/// </summary>
		public static List<Templates.ComputerTemplateCfg> Items
		{
			get
			{
				lock (synchObject)
					return items.OrderBy(i => i.Value.Name).Select(i => i.Value).ToList();
			}
		}
		#endregion

		#region Private Methods
		protected override void SerializeIn()
		{
			try
			{
				BeginReadTransaction();

				// Accepts file versions 1 through 8, even though constants are declared only from
				// 4 up. The version read from the file is passed on to each template.
				if ((version > VERSION_8) || (version == 0))
					throw new Exception("TextLogDirectoryTemplatesDat: Invalid version");

				if (fileType != FILE_TYPE)
					throw new Exception("TextLogDirectoryTemplatesDat: Invalid file type");

				// Emptied before reading, so a failed load can leave only part of the templates.
				items.Clear();
				int nComputerTemplateCfgs = br.ReadInt32();
				for (int i = 0; i < nComputerTemplateCfgs; i++)
				{
					string name = br.ReadString();
					// The name is read before its settings for each entry. A repeated name makes
					// Add throw, and the read transaction is still released.
					Templates.ComputerTemplateCfg cfg = new Templates.ComputerTemplateCfg(version, name, br);
					items.Add(name, cfg);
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
